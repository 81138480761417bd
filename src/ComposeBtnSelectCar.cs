/*
 * Button that steps the car selection backward or forward. Awake registers Activate as the click
 * handler, and Activate finds the scene's CarsSelector and calls the method that matches the
 * serialized SelectedType.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComposeBtnSelectCar : ComposeComponent
{
    public enum SelectType
    {
        SelectPrevCar,
        SelectNextCar,
    }

    [SerializeField]
    private SelectType SelectedType;

    void Awake()
    {
        Init();
    }

    public override void Init()
    {
        GetComponent<Button>().onClick.AddListener(Activate);
    }

    public override void Activate()
    {
        // Looked up on every click, so a CarsSelector created later is still found.
        CarsSelector cars = FindObjectOfType<CarsSelector>();
        switch (SelectedType)
        {
            case SelectType.SelectPrevCar:
            {
                cars.SelectPreviousCar();
                break;
            }

            case SelectType.SelectNextCar:
            {
                cars.SelectNextCar();
                break;
            }
        }
    }


}
