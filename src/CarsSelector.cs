/*
 * Moves a selected index back and forth through a serialized list of car objects and clamps it at
 * both ends. Only the chosen car stays active, and its index is stored in PlayerPrefs under
 * "SelectedCarId".
 */
using UnityEngine;

public class CarsSelector : MonoBehaviour
{
    [SerializeField]
    private GameObject[] Cars;

    public int SelectedCarIndex = 1;

    public int SelectPreviousCar()
    {
        SelectedCarIndex--;
        // Clamps at the first car, so with index 0 a further step back stays at 0.
        if (SelectedCarIndex <= 0)
        {
            SelectedCarIndex = 0;
        }

        UpdateSelectedCar();

        return SelectedCarIndex;
    }
    public int SelectNextCar()
    {
        SelectedCarIndex++;
        // Clamps at the last car, so with 4 cars index 3 stays at 3 when stepping forward.
        if (SelectedCarIndex >= Cars.Length - 1)
        {
            SelectedCarIndex = Cars.Length - 1;
        }

        UpdateSelectedCar();

        return SelectedCarIndex;
    }

    void UpdateSelectedCar()
    {
        for (var i = 0; i < Cars.Length; i++)
        {
            if (i == SelectedCarIndex)
            {
                Cars[i].SetActive(true);
                // The index is written and flushed to disk every time a car is shown.
                PlayerPrefs.SetInt("SelectedCarId", SelectedCarIndex);
                PlayerPrefs.Save();
            }
            else
            {
                Cars[i].SetActive(false);
            }
        }
    }

}
