/*
 * A pause button that opens UIGamePauseWindow, which freezes time and pauses audio.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
/// <summary>
///Компонент паузы в игре. 
/// </summary>
public class ComposePauseGame : ComposeComponent
{
    private UIGamePauseWindow _gamePauseWindow;
    private void Awake()
    {
        Init();
    }

    public override void Init()
    {
        GetComponent<Button>().onClick.AddListener(Activate);
        // The lookup runs once in Awake, so the window must exist then.
        _gamePauseWindow = FindObjectOfType<UIGamePauseWindow>();
    }

    public override void Activate()
    {
        _gamePauseWindow.ShowWindow();
    }
}
