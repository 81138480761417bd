/*
 * Shows or hides the finish content and freezes or resumes game time through Time.timeScale.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
/// <summary>
///  Окно проигрыша
/// </summary>
public class UIGameFinishWindow : MonoBehaviour
{
    [SerializeField]
    private RectTransform ContentContainer;
    public void ShowWindow()
    {
        // With timeScale at 0, scaled time, physics and WaitForSeconds stop until something sets
        // it back to 1.
        Time.timeScale = 0;
        ContentContainer.gameObject.SetActive(true);

    }

    public void HideWindow()
    {
        Time.timeScale = 1;
        ContentContainer.gameObject.SetActive(false);

    }
}
