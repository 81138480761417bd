using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Компонент для наблюдения за отображением UI для управлением автомобилем.
/// Класс используется для настройки игрового меню.
/// </summary>
public class CarControllUIContainer : MonoBehaviour
{
    [SerializeField]
    private AxisTouchButton[] CarControllButtons;
	void Start ()
	{
	    ActivateCarUIControll();
	}

    void ActivateCarUIControll()
    {
        foreach (var axisTouchButton in CarControllButtons)
        {
            axisTouchButton.gameObject.SetActive(true);
        }
    }
}
