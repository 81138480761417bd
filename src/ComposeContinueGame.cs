/*
 * A resume button that hides the pause window, which restores time and paused audio.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///  Комопнент продолжения игры из окна паузы.
/// </summary>
public class ComposeContinueGame : ComposeComponent
{
    private UIGamePauseWindow _gamePauseWindow;
    private void Awake()
    {
        Init();
    }

    public override void Init()
    {
        GetComponent<Button>().onClick.AddListener(Activate);
        // The lookup runs once in Awake, so a UIGamePauseWindow must already exist then.
        _gamePauseWindow = FindObjectOfType<UIGamePauseWindow>();
    }

    public override void Activate()
    {
        _gamePauseWindow.HideWindow();
    }
}
