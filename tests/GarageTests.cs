/*
 * Drives the example's start and garage scenes through the host and checks what a player would
 * see: scene changes, screen sleep and quality settings, the car selector, the sound switch,
 * music, promo videos, link buttons, scores and quitting. Each test loads a scene with StartIn,
 * feeds clicks, key presses and frame counts to Run, and reads back scene objects, PlayerPrefs and
 * the captured console output. NewStart restarts on a fresh host while PlayerPrefs set before it
 * still take effect, so a test can store values and check how a new start reads them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The start scene and the garage, from the example's scenes.
public class StartTests : HostTest
{
    [Fact]
    public void StartUpKeepsTheScreenOnAndOpensTheGarageAfterSixSeconds()
    {
        // Scene 0 is the start scene, and the sleep timeout is already set after its first frame.
        StartIn(0);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        // The start scene is still active after 350 frames and the garage is active after 370, so
        // the switch falls between those counts.
        Frames(350);
        Assert.Equal("SceneInit", SceneManager.GetActiveScene().name);
        Frames(20);
        Assert.Equal("SceneGarage", SceneManager.GetActiveScene().name);
        Assert.True(Find<AccountManager>());
        // Quitting hands the sleep timeout back to the system setting.
        Application.Quit();
        Assert.Equal(SleepTimeout.SystemSetting, Screen.sleepTimeout);
    }

    [Fact]
    public void QualityDropsOnlyWithLittleMemory()
    {
        // SystemInfo memory is shared by every test, so the finally block restores the real value
        // even when an assertion fails.
        var memory = SystemInfo.systemMemorySize;
        try
        {
            QualitySettings.SetQualityLevel(5);
            // At 513 quality level 5 is kept, and a fresh start at 512 drops it to level 0, so the
            // drop happens at 512 or less.
            SystemInfo.systemMemorySize = 513;
            StartIn(0);
            Assert.Equal(5, QualitySettings.GetQualityLevel());
            SystemInfo.systemMemorySize = 512;
            NewStart(0);
            Assert.Equal(0, QualitySettings.GetQualityLevel());
        }
        finally
        {
            SystemInfo.systemMemorySize = memory;
        }
    }
}

public class GarageTests : HostTest
{
    /// <summary>
    /// GetComponentsInChildren skips inactive objects by default, so Single throws when no car or
    /// more than one car is active, and that is how showing only the chosen car is checked.
    /// </summary>
    private static string ShownCar() => Find<CarsSelector>().GetComponentsInChildren<Transform>().Single(t => t.name.StartsWith("Car ")).name;

    [Fact]
    public void BrowsingShowsOnlyTheChosenCarAndSavesIt()
    {
        StartIn(1);
        // Starting from Car 1, each click moves one step and stores the shown index in
        // SelectedCarId.
        Run("click BtnNextCar");
        Assert.Equal("Car 2", ShownCar());
        Assert.Equal(2, PlayerPrefs.GetInt("SelectedCarId"));
        Run("click BtnPrevCar");
        Assert.Equal("Car 1", ShownCar());
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedCarId"));
    }

    [Fact]
    public void SelectionStopsAtTheFirstAndTheLastCar()
    {
        StartIn(1);
        // From Car 1 the second next click has no effect at Car 2, and of three previous clicks
        // from Car 2 the last one has no effect at Car 0.
        Run("click BtnNextCar", "click BtnNextCar");
        Assert.Equal("Car 2", ShownCar());
        Run("click BtnPrevCar", "click BtnPrevCar", "click BtnPrevCar");
        Assert.Equal("Car 0", ShownCar());
        Assert.Equal(0, PlayerPrefs.GetInt("SelectedCarId"));
    }

    [Fact]
    public void TheChosenCarRacesInTheGame()
    {
        StartIn(1);
        // The extra frame lets the scene change take effect before the active scene is read.
        Run("click BtnSelectCar", "frames 1");
        Assert.Equal("SceneGame", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Car.Id);
        // Exactly one CarInfo exists in the game, the selected one, and the camera must sit within
        // 0.01 of the offset (0, 3, -8) from it.
        Assert.Equal(new[] { Car }, Object.FindObjectsOfType<CarInfo>());
        Assert.True(CameraIsOnTheCar());
    }

    [Fact]
    public void SoundSwitchFlipsTheSettingTheSourcesAndTheSprite()
    {
        StartIn(1);
        // An extra playing source on TV shows that the switch also pauses and resumes sources it
        // did not create.
        var tv = Find("TV").AddComponent<AudioSource>();
        tv.clip = Clip(10f);
        tv.Play();
        // The first click turns sound on, so the garage starts with sound off.
        Run("click BtnAudio");
        Assert.Equal(1, PlayerPrefs.GetInt("GameAudioEnabled"));
        Assert.Equal("SoundOn", Find("BtnAudio").GetComponent<Image>().sprite.name);
        Assert.True(Find<MusicPlayer>().AudioEnabled);
        Run("click BtnAudio");
        Assert.Equal(0, PlayerPrefs.GetInt("GameAudioEnabled"));
        Assert.Equal("SoundOff", Find("BtnAudio").GetComponent<Image>().sprite.name);
        Assert.True(tv.isPaused);
        Run("click BtnAudio");
        Assert.True(tv.isPlaying);
        Run("click BtnSelectCar", "frames 1");
        Assert.True(Find("Main Camera").GetComponent<AudioListener>().enabled);
        // A stored 0 followed by a direct start of the game scene shows that the listener follows
        // the saved setting.
        PlayerPrefs.SetInt("GameAudioEnabled", 0);
        NewStart(2);
        Assert.False(Find("Main Camera").GetComponent<AudioListener>().enabled);
    }

    [Fact]
    public void SongsPlayInTurnAndFollowTheSoundSetting()
    {
        StartIn(1);
        // Music waits for sound to be on: the first song appears between 355 and 365 frames after
        // the click, and 245 frames later it has been destroyed, which Unity's bool conversion
        // reports as false, and replaced by the next.
        Run("click BtnAudio", "frames 355");
        Assert.Null(Find<MusicPlayerElement>());
        Run("frames 10");
        var first = Find<MusicPlayerElement>();
        Assert.Equal(first.autor + " - " + first.songName, TextOf("MusicLabel"));
        Assert.True(first.GetComponent<AudioSource>().isPlaying);
        Run("frames 245");
        var next = Find<MusicPlayerElement>();
        Assert.False(first);
        Assert.True(next.GetComponent<AudioSource>().isPlaying);
        Run("click BtnAudio");
        Assert.True(next.GetComponent<AudioSource>().isPaused);
    }

    [Fact]
    public void PromoVideosPlayInTurnMutedAndOpenTheShownGame()
    {
        StartIn(1);
        var player = Find<MediaPlayerCtrl>();
        // Promos are muted; pressing TV opens the page of the game being shown, and every 300
        // frames the video moves on, going from racing to puzzle and back.
        Assert.Equal(0f, player.Volume);
        Run("press TV");
        // Opened pages are seen through the console text the host writes, which Output captures.
        Assert.Contains("OpenURL: https://example.com/games/racing", Output.ToString());
        Run("frames 300", "press TV");
        Assert.Equal("promo_puzzle.mp4", player.m_strFileName);
        Assert.Contains("OpenURL: https://example.com/games/puzzle", Output.ToString());
        Run("frames 300");
        Assert.Equal("promo_racing.mp4", player.m_strFileName);
    }

    [Fact]
    public void LinkButtonsOpenTheirPages()
    {
        StartIn(1);
        Run("click BtnVk", "click BtnYoutube");
        Assert.Contains("OpenURL: https://vk.com/sample_reviews", Output.ToString());
        Assert.Contains("OpenURL: https://www.youtube.com/user/SampleChannel", Output.ToString());
    }

    [Fact]
    public void GarageShowsTheBestAndTheLastScore()
    {
        StartIn(1);
        // With no stored scores both labels show 0, and stored values are shown unchanged after a
        // new start.
        Assert.Equal("0", TextOf("TextMaxScore"));
        Assert.Equal("0", TextOf("TextCurrentScore"));
        PlayerPrefs.SetInt("GameMaxScores", 120);
        PlayerPrefs.SetInt("GameCurScores", 80);
        NewStart(1);
        Assert.Equal("120", TextOf("TextMaxScore"));
        Assert.Equal("80", TextOf("TextCurrentScore"));
    }

    [Fact]
    public void QuitButtonAndEscapeInTheGameQuit()
    {
        StartIn(1);
        Run("click BtnQuit");
        Assert.True(Host.HasQuit);
        NewStart(2);
        // NewStart clears the quit flag, and Escape in the game scene sets it again.
        Assert.False(Host.HasQuit);
        Run("key Escape");
        Assert.True(Host.HasQuit);
    }
}
