/*
 * A button click shows a Unity Ads rewarded video. When the video plays to the end, the component
 * stores the "IsWatchAd" flag in PlayerPrefs and reloads the active scene, so that
 * UITextGameScoreComponent can restore the previous score. A skipped or failed video is only
 * logged.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Компанент,отвечает за просмотр рекламы и дает возможность начать игру с определённым бонусом.
/// </summary>
public class ComposeCoContinueGame : ComposeComponent
{
    [SerializeField]
    private bool testMode = false;
    [SerializeField]
    private string androidGameId = "ANDROID_GAME_ID";
    [SerializeField]
    private string iosGameId = "IOS_GAME_ID";
    private void Start()
    {
        // Initialization runs only when the platform supports ads and the SDK is not yet
        // initialized, so reloading the scene does not initialize it again.
        if (Advertisement.isSupported && !Advertisement.isInitialized)
        {
            Advertisement.Initialize(androidGameId, testMode);
        }
    }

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
        ShowRewardedAd();
    }

    public void ShowRewardedAd()
    {
        // If no rewarded video is ready, the click does nothing and is not retried.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            Debug.Log("ShowRewardedAd");
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                // Only a finished video grants the continue bonus.
                StartCoroutine(SaveContinueDataAndReloadScene());
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    private IEnumerator SaveContinueDataAndReloadScene()
    {
        PlayerPrefs.SetString("IsWatchAd", "true");
        PlayerPrefs.Save();
        // WaitForSecondsRealtime still runs while a result window has Time.timeScale at 0, which a
        // scaled wait would not.
        yield return new WaitForSecondsRealtime(0.1f);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
