/*
 * Loads the scene named in SceneName when the attached button is clicked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
/// <summary>
/// Компонент загрузки определенной сцены при нажатии на кнопку.
/// </summary>
public class ComposeCoLoadScene : ComposeComponent
{
    public string SceneName;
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
        // An empty name only logs a warning and no scene loads.
        if (string.IsNullOrEmpty(SceneName))
        {
            Debug.LogWarning("Please enter ther Scene name");
        }
        else
        {
            // The game windows set timeScale to 0, and the value carries across scene loads, so it
            // is reset here first.
            Time.timeScale = 1;
            SceneManager.LoadScene(SceneName);
        }
    }
}
