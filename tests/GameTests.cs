/*
 * Runs the game level (index 2) through the HostTest base and checks its behaviour from outside:
 * each test starts a run, drives or moves the player car with scripted commands and frame steps,
 * then asserts on road parts, traffic, police posts, score, crashes, pause, ads and scene changes.
 * The helpers read the active road parts by z, make the next road part able to carry a police post
 * at once, move the car directly and read the on-screen score as a number. NewStart(2) begins a
 * further run within the same test.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Utility;
using Xunit;

// The game scene of the example, driven by the host's input.
public class GameTests : HostTest
{
    /// <summary>
    /// Gives the z of every active road part, smallest first, so a test can compare the whole road
    /// layout in one assertion.
    /// </summary>
    private static float[] RoadPartsZ() =>
        Object.FindObjectsOfType<RoadPart>().Select(p => p.transform.position.z).OrderBy(z => z).ToArray();

    /// <summary>
    /// Single throws unless exactly one active road part sits at that z, so a test fails at once if
    /// the road is not laid out as it expects.
    /// </summary>
    private static RoadPart PartAt(float z) => Object.FindObjectsOfType<RoadPart>().Single(p => p.transform.position.z == z);

    /// <summary>
    /// The delay is set to zero before the timer is reset, so the next road part activated can
    /// carry a police post without waiting out a cooldown.
    /// </summary>
    private static void PoliceReady()
    {
        GameManager.Instance.PoliceSpawnDelay = 0f;
        GameManager.Instance.ResetSpawnPoliceTimer();
    }

    /// <summary>
    /// Moves the car by setting its position directly, not by driving it, with y kept at 0.
    /// </summary>
    private static void Place(float x, float z) => Car.transform.position = new Vector3(x, 0f, z);
    /// <summary>
    /// Parses the TextScore label, so it throws if the label shows anything but an integer.
    /// </summary>
    private static int Score() => int.Parse(TextOf("TextScore"));

    /// <summary>
    /// Checks up to 45 frames one at a time and reports whether the RadarIndicator object was
    /// active on any of them, since the indicator may be shown on only some frames.
    /// </summary>
    private static bool RadarBlinks()
    {
        for (var i = 0; i < 45; i++)
        {
            Frames(1);
            if (Find("RadarIndicator")) return true;
        }
        return false;
    }

    [Fact]
    public void RoadPartsLineUpAheadAndRetireBehind()
    {
        // Right after the start, four road parts lie 50 apart from z 0. The score test below shows
        // that 60 frames at 20 cover about 20 units, so 120 frames at 30 cover about 60: the car
        // is past the part at 50, the part at 0 is gone and a new one appears at 200.
        StartIn(2);
        Frames(1);
        Assert.Equal(new[] { 0f, 50f, 100f, 150f }, RoadPartsZ());
        Run("drive 0 30", "frames 120");
        Assert.Equal(new[] { 50f, 100f, 150f, 200f }, RoadPartsZ());
    }

    [Fact]
    public void TrafficTakesASpawnPointWithACircuitAndATextureThenHidesBehind()
    {
        StartIn(2);
        var traffic = Find<CarTrafficComponent>();
        var at = traffic.transform.position;
        // The traffic car starts at one of two spawn points, and its waypoint circuit sits 5 units
        // further along z.
        Assert.Contains((at.x, at.z), new[] { (-3f, 90f), (3f, 115f) });
        var circuit = traffic.GetComponent<WaypointProgressTracker>().GetCircuit();
        Assert.Equal(at.z + 5f, circuit.transform.position.z);
        Assert.Contains(traffic.TargetRenderer.material.GetTexture("_MainTex").name, new[] { "Red Body", "Blue Body" });
        // With the car 5 units ahead of the traffic car, the traffic car still shows after 100
        // frames but is hidden, together with its circuit, by frame 125, so it is hidden after a
        // delay of between 100 and 125 frames.
        Place(0f, at.z + 5f);
        Frames(100);
        Assert.True(traffic.gameObject.activeSelf);
        Frames(25);
        Assert.False(traffic.gameObject.activeSelf);
        Assert.False(circuit.gameObject.activeSelf);
    }

    [Fact]
    public void TrafficHidingDelayStartsAgainWhenTheCarIsAheadAgain()
    {
        StartIn(2);
        var traffic = Find<CarTrafficComponent>();
        var z = traffic.transform.position.z;
        // The car is ahead for 90 frames, behind for one, then ahead again. The traffic car still
        // shows 90 frames later and is gone 40 frames after that, so going behind restarted the
        // wait instead of carrying the first 90 frames over.
        Place(0f, z + 5f);
        Frames(90);
        Place(0f, z - 5f);
        Frames(1);
        Place(0f, z + 5f);
        Frames(90);
        Assert.True(traffic.gameObject.activeSelf);
        Frames(40);
        Assert.False(traffic.gameObject.activeSelf);
    }

    [Fact]
    public void PolicePostAfterTheCooldownFinesSpeedingAndTheRadarWarns()
    {
        // With IsWatchAd set to true, the run begins from the 5000 points stored in GameCurScores,
        // as the Theory below also shows, so a fine has points to take.
        PlayerPrefs.SetString("IsWatchAd", "true");
        PlayerPrefs.SetInt("GameCurScores", 5000);
        StartIn(2);
        // 1770 frames at 30 is about 29.5 seconds and no post exists yet; 160 more frames bring
        // one, so the first post appears between about 29.5 and 32.2 seconds of driving.
        Run("drive 0 30", "frames 1770");
        Assert.Null(Find("Police Post"));
        Run("frames 160");
        var post = Find<RoadPartPolicePost>();
        var radarSeen = false;
        // Steps one frame at a time until the car is 3 units short of the post, noting whether the
        // radar indicator appeared on the way.
        while (Car.transform.position.z < post.transform.position.z - 3f)
        {
            Frames(1);
            radarSeen |= Find("RadarIndicator");
        }
        var before = Score();
        Frames(6);
        Assert.True(radarSeen);
        // Driving for 6 frames at 30 adds about 3 points, so adding 3 back isolates the fine: the
        // score drops by 1000, give or take one for rounding.
        Assert.InRange(before + 3 - Score(), 1000, 1001);
        Assert.True(Find("FineImage"));
        Frames(120);
        Assert.Null(Find("FineImage"));
    }

    /// <summary>
    /// The car is placed at z 67 by the post on the part at 50. At 25, the loaded 5000 plus 67 of
    /// distance gives 5067. At 26, a fine of 1000 leaves 4067. With 0 loaded, 67 minus 1000 ends at
    /// 0, not at a negative score.
    /// </summary>
    [Theory]
    [InlineData(5000, 25f, 5067)]
    [InlineData(5000, 26f, 4067)]
    [InlineData(0, 26f, 0)]
    public void PoliceFinesOnlyAboveTheLimitAndNeverBelowZero(int loaded, float speed, int scoreAtThePost)
    {
        PlayerPrefs.SetString("IsWatchAd", "true");
        PlayerPrefs.SetInt("GameCurScores", loaded);
        StartIn(2);
        PoliceReady();
        PartAt(50f).Activate();
        Place(0f, 67f);
        // One frame lets the placement take effect before the speed is set; two frames at that
        // speed then reach the post.
        Run("frames 1", $"drive 0 {speed}", "frames 2");
        Assert.InRange(Score(), scoreAtThePost - 1, scoreAtThePost + 1);
    }

    [Fact]
    public void PoliceWaitsForTheCooldownAfterEachPost()
    {
        StartIn(2);
        // With a 1 second delay no post may spawn at once. After the timer is reset and 61 frames
        // (just over a second) have run, the first part activated gets a post and the next does
        // not, because the cooldown starts again; that part gets one only after another 61 frames.
        GameManager.Instance.PoliceSpawnDelay = 1f;
        Assert.False(GameManager.Instance.CanSpawnPolice());
        GameManager.Instance.ResetSpawnPoliceTimer();
        Frames(61);
        PartAt(50f).Activate();
        PartAt(100f).Activate();
        Assert.True(PartAt(50f).PolicePost.gameObject.activeSelf);
        Assert.False(PartAt(100f).PolicePost.gameObject.activeSelf);
        Frames(61);
        PartAt(100f).Activate();
        Assert.True(PartAt(100f).PolicePost.gameObject.activeSelf);
    }

    [Fact]
    public void RadarBlinksOnlyForTheNearestPostAheadWithinRange()
    {
        // Three runs. A post on the part at 100 never sets off the radar from the start. A post at
        // 50 does, and once the car has passed it at 75 the radar stops. With the car at 130, a
        // new post at 150 sets it off, while the post left behind at 0 does not stop it.
        StartIn(2);
        PoliceReady();
        PartAt(100f).Activate();
        Assert.False(RadarBlinks());
        NewStart(2);
        PoliceReady();
        PartAt(50f).Activate();
        Assert.True(RadarBlinks());
        Place(0f, 75f);
        Frames(20);
        Assert.False(RadarBlinks());
        NewStart(2);
        PoliceReady();
        PartAt(0f).Activate();
        Place(0f, 130f);
        Frames(1);
        PartAt(150f).Activate();
        Assert.True(RadarBlinks());
    }

    [Fact]
    public void ScoreIsTheDistanceAndSpeedShowsInKmh()
    {
        StartIn(2);
        // 20 units per second shows as 72, that is 20 × 3.6 km/h. 60 frames of that give a score
        // of 19 or 20, about one point per unit.
        Run("drive 0 20", "frames 60");
        Assert.Equal("72", TextOf("TextSpeed"));
        Assert.InRange(Score(), 19, 20);
    }

    [Fact]
    public void TouchingTrafficEndsTheRun()
    {
        // Audio is switched on through GameAudioEnabled so the engine and crash sounds can be
        // checked.
        PlayerPrefs.SetInt("GameAudioEnabled", 1);
        StartIn(2);
        var traffic = Find<CarTrafficComponent>().transform.position;
        // Puts the car 6 units behind the traffic car in its lane. After the hit, the engine sound
        // stops, the crash sound plays, the speed panel is hidden, the continue button shows, time
        // freezes and the score is saved as both current and best.
        Place(traffic.x, traffic.z - 6f);
        var engine = Car.GetComponent<AudioSource>();
        Assert.True(engine.isPlaying);
        Run("drive 0 30", "frames 6");
        Assert.False(engine.isPlaying);
        Assert.True(Find("Player Car 0 Crush car audio").GetComponent<AudioSource>().isPlaying);
        Assert.Null(Find("PanelSpeed"));
        Assert.True(Find("BtnContinue"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(Score(), PlayerPrefs.GetInt("GameCurScores"));
        Assert.Equal(Score(), PlayerPrefs.GetInt("GameMaxScores"));
    }

    [Fact]
    public void SlowContactCrashesFastContactDoesNot()
    {
        StartIn(2);
        // A 4 × 4 × 1 wall at z 4. Hitting it at 20 lets the run go on, while reaching it at 5
        // from a standstill freezes time.
        var wall = new GameObject("Wall");
        wall.AddComponent<BoxCollider>().size = new Vector3(4f, 4f, 1f);
        wall.transform.position = new Vector3(0f, 0f, 4f);
        Run("drive 0 20", "frames 6");
        Assert.Equal(1f, Time.timeScale);
        Place(0f, 0f);
        Run("drive 0 5", "frames 30");
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void ARecordIsSavedOnlyWhenItBeatsTheBest()
    {
        // With a best of 100, a run of about 30 points ended by key R leaves GameMaxScores
        // unchanged but still stores the run in GameCurScores.
        PlayerPrefs.SetInt("GameMaxScores", 100);
        StartIn(2);
        Run("drive 0 30", "frames 60", "key R");
        Assert.Equal(100, PlayerPrefs.GetInt("GameMaxScores"));
        Assert.InRange(PlayerPrefs.GetInt("GameCurScores"), 29, 31);
    }

    [Fact]
    public void ContinueAfterTheAdStartsFromTheSavedScore()
    {
        StartIn(2);
        var first = GameManager.Instance;
        // Continuing with the default ad answer builds a new GameManager, restores time, starts
        // from the saved 29 to 31 points and sets IsWatchAd to false; a restart after that begins
        // again from 0.
        Run("drive 0 30", "frames 60", "key R", "click BtnContinue", "frames 10");
        Assert.NotSame(first, GameManager.Instance);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(PlayerPrefs.GetInt("GameCurScores"), Score());
        Assert.InRange(Score(), 29, 31);
        Assert.Equal("false", PlayerPrefs.GetString("IsWatchAd"));
        Run("key R", "click BtnRestart", "frames 2");
        Assert.Equal(0, Score());
    }

    [Fact]
    public void ASkippedAdDoesNotContinue()
    {
        StartIn(2);
        var first = GameManager.Instance;
        // A skipped ad keeps the same GameManager and leaves IsWatchAd unset, so it reads back as
        // the empty default.
        Advertisement.Answer = ShowResult.Skipped;
        Run("key R", "click BtnContinue", "frames 10");
        Assert.Same(first, GameManager.Instance);
        Assert.Equal("", PlayerPrefs.GetString("IsWatchAd"));
    }

    [Fact]
    public void RestartReloadsTheGameAndTheGarageButtonLeaves()
    {
        StartIn(2);
        var first = GameManager.Instance;
        // Restart builds a new GameManager and restores time; the garage button switches to
        // SceneGarage and also leaves time at 1.
        Run("key R", "click BtnRestart", "frames 1");
        Assert.NotSame(first, GameManager.Instance);
        Assert.Equal(1f, Time.timeScale);
        Run("key R", "click BtnGarage");
        Assert.Equal("SceneGarage", SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void LoadSceneButtonWithoutANameWarnsAndStays()
    {
        StartIn(2);
        Run("key R");
        // With an empty scene name the button only warns: the scene stays, and time stays frozen
        // from the end of the run.
        Find("BtnGarage").GetComponent<ComposeCoLoadScene>().SceneName = "";
        Run("click BtnGarage", "frames 1");
        Assert.Contains("Warning: Please enter ther Scene name", Output.ToString());
        Assert.Equal("SceneGame", SceneManager.GetActiveScene().name);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void PauseStopsTimeAndTheSoundsButTheMusicAndResumeBringsBackWhatItPaused()
    {
        PlayerPrefs.SetInt("GameAudioEnabled", 1);
        StartIn(2);
        var engine = Car.GetComponent<AudioSource>();
        var music = Find("BackgroundMusic").GetComponent<AudioSource>();
        // Pause freezes time and pauses the engine sound while the background music keeps playing;
        // resume restores time, hides its own button and plays again only what it paused, not the
        // crash sound.
        Run("click BtnPause");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(engine.isPaused);
        Assert.True(music.isPlaying);
        Run("click BtnResume");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Find("BtnResume"));
        Assert.True(engine.isPlaying);
        Assert.False(Find("Player Car 0 Crush car audio").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void CameraFollowsTheCarAndATapSwitchesCameras()
    {
        // Each tap switches between Main Camera and Top Camera, and a mouse tap works the same way
        // as a touch.
        StartIn(2);
        Run("drive 0 30", "frames 30");
        Assert.True(CameraIsOnTheCar());
        Run("tap");
        Assert.True(Find("Top Camera"));
        Assert.Null(Find("Main Camera"));
        Run("tap");
        Assert.True(Find("Main Camera"));
        Run("tap mouse");
        Assert.True(Find("Top Camera"));
    }

    [Fact]
    public void TouchControlsShowAtTheStart()
    {
        // Loading the level directly shows the left and right buttons only after one frame has
        // run.
        Host.Load(2);
        Assert.Null(Find("BtnLeft"));
        Frames(1);
        Assert.True(Find("BtnLeft"));
        Assert.True(Find("BtnRight"));
    }

    [Fact]
    public void SceneryShowsNearThePlayerPoliceLightsBlinkAndTheSkyIsMirrored()
    {
        StartIn(2);
        // At the start the near decal is on and the far decal, lamp and shadow are off; about 20
        // units further on (40 frames at 30) the far ones are on.
        Frames(1);
        Assert.True(Find("Decal Near").GetComponent<MeshRenderer>().enabled);
        Assert.False(Find("Decal Far").GetComponent<MeshRenderer>().enabled);
        Assert.False(Find("Lamp Far").GetComponent<Light>().enabled);
        Assert.False(Find("Shadow Far").GetComponent<Projector>().enabled);
        Run("drive 0 30", "frames 40");
        Assert.True(Find("Decal Far").GetComponent<MeshRenderer>().enabled);
        Assert.True(Find("Lamp Far").GetComponent<Light>().enabled);
        Assert.True(Find("Shadow Far").GetComponent<Projector>().enabled);

        // A new police post shows its red halo first and its blue one 13 frames later.
        PoliceReady();
        PartAt(150f).Activate();
        Assert.True(Find("Halo Red"));
        Assert.Null(Find("Halo Blue"));
        Frames(13);
        Assert.Null(Find("Halo Red"));
        Assert.True(Find("Halo Blue"));

        // The u coordinates of the sky mesh must be exactly 1, 0.75 and 0, in that order.
        Assert.Equal(new[] { 1f, 0.75f, 0f }, Find("Sky").GetComponent<MeshFilter>().mesh.uv.Select(uv => uv.x));
    }

    [Fact]
    public void LoseWindowShowsAndHidesLikeTheFinishWindow()
    {
        StartIn(2);
        // ShowWindow shows the content and freezes time; HideWindow removes it and sets time back
        // to 1.
        var window = Find<UIGameLoseWindow>();
        window.ShowWindow();
        Assert.True(Find("LoseWindow Content"));
        Assert.Equal(0f, Time.timeScale);
        window.HideWindow();
        Assert.Null(Find("LoseWindow Content"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void PoolAnswersNullForAnUnknownNameAndReusesAnInactiveItem()
    {
        StartIn(2);
        var pool = PoolManager.Instance;
        // An unknown name gives null and logs a warning. A known name gives a new item while the
        // previous one is still active, and gives that same item back once it has been
        // deactivated.
        Assert.Null(pool.GetFreePoolItem("Nothing"));
        Assert.Contains("Warning: Not find pool item : Nothing", Output.ToString());
        var first = pool.GetFreePoolItem("Traffic Waypoints");
        Assert.NotSame(first, pool.GetFreePoolItem("Traffic Waypoints"));
        first.SetActive(false);
        Assert.Same(first, pool.GetFreePoolItem("Traffic Waypoints"));
    }
}
