/*
 * Shows the fine image for ShowTime seconds each time the static PolicePlayerRemoveScores event
 * fires. A flag blocks overlapping displays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Компонент для отображения Штрафа во время игрового процесса.
/// </summary>
public class UIPanelFine : MonoBehaviour
{

    [SerializeField]
    private Image FineImage;

    /// <summary>
    /// While the image is shown, further events are ignored rather than queued, and the timer does
    /// not restart.
    /// </summary>
    private bool _isShowed;
    [SerializeField]
    private float ShowTime = 2f;
    private void Awake()
    {
        // The event is static, so OnDestroy must unsubscribe or it would call into a destroyed
        // panel.
        RoadPartPolicePost.PolicePlayerRemoveScores += RoadPartPolicePostOnPoliceRemoveScoresTriggerred;
    }

    void Start()
    {

    }

    void OnDestroy()
    {
        RoadPartPolicePost.PolicePlayerRemoveScores -= RoadPartPolicePostOnPoliceRemoveScoresTriggerred;
    }

    private void RoadPartPolicePostOnPoliceRemoveScoresTriggerred(RoadPartPolicePost post)
    {
        if (!_isShowed)
        {
            StartCoroutine(ShowFineCoroutine());
        }
    }

    /// <summary>
    /// Отображение картинки со штрафом, если игрок проехал мимо полицейского поста.
    /// </summary>
    /// <returns></returns>
    private IEnumerator ShowFineCoroutine()
    {
        _isShowed = true;
        FineImage.gameObject.SetActive(true);
        // WaitForSeconds uses scaled time, so if a window sets timeScale to 0, the image stays up
        // until time resumes.
        yield return new WaitForSeconds(ShowTime);
        FineImage.gameObject.SetActive(false);
        _isShowed = false;
    }
}
