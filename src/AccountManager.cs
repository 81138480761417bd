using UnityEngine;

/// <summary>
/// Менеджер аккаунта. Устанавливает качество для плейера.
/// </summary>
public class AccountManager : MonoBehaviour
{
	void Awake () {
	    DontDestroyOnLoad(gameObject);
        CalculateQuality();
	}
	
    /// <summary>
    /// Устанавливает качество графики для плейера. Значение 0 это самое низкое. Используется QualitySettings.SetQualityLevel(0, true) метод
    /// для установки качества графики.
    /// </summary>
    private void CalculateQuality()
    {
        // Если пямяти доступно меньше или равно 512, то качество должно быть установлено на самое низкое.
        if (SystemInfo.systemMemorySize <= 512)
        {
            QualitySettings.SetQualityLevel(0, true);

        }
    }

    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    void OnApplicationQuit()
    {
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }
}
