/*
 * Stores the index that CarsSelector currently holds under "SelectedCarId", then loads
 * "SceneGame".
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
/// <summary>
/// Компонент выбора автомобиля в гараже при нажатии на кнопку.
/// </summary>
public class ComposeCoSelectCar : ComposeComponent
{
    private void Awake()
    {
        Init();
    }

    public override void Init()
    {
        GetComponent<Button>().onClick.AddListener(Activate);
    }

    public override void Activate()
    {
        // A CarsSelector must exist in the open scene.
        CarsSelector selector = FindObjectOfType<CarsSelector>();
        PlayerPrefs.SetInt("SelectedCarId", selector.SelectedCarIndex);
        PlayerPrefs.Save();
        SceneManager.LoadScene("SceneGame");
    }
}
