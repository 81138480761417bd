/*
 * Shows the pause content with time frozen and audio paused, and hides it with both resumed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
/// <summary>
/// Окно паузы в игровом процессе.
/// </summary>
public class UIGamePauseWindow : MonoBehaviour
{
    [SerializeField]
    private RectTransform ContentContainer;
    public void ShowWindow()
    {
        Time.timeScale = 0;
        ContentContainer.gameObject.SetActive(true);
        // The audio flag is checked on both show and hide, so pausing and resuming stay paired
        // while it does not change.
        if (GameManager.AudioEnabled)
        {
            GameManager.PauseAudio();
        }
    }

    public void HideWindow()
    {
        Time.timeScale = 1;
        ContentContainer.gameObject.SetActive(false);
        if (GameManager.AudioEnabled)
        {
            GameManager.PlayPausedAudio();
        }
    }
}
