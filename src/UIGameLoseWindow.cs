/*
 * Shows or hides the lose content, setting Time.timeScale to 0 while it is shown and to 1 when it
 * is hidden.
 */
using UnityEngine;
/// <summary>
/// Окно проигрыша.
/// </summary>
public class UIGameLoseWindow : MonoBehaviour
{
    [SerializeField]
    private RectTransform ContentContainer;

    public void ShowWindow()
    {
        Time.timeScale = 0;
        ContentContainer.gameObject.SetActive(true);

    }

    public void HideWindow()
    {
        Time.timeScale = 1;
        ContentContainer.gameObject.SetActive(false);
    }
}
