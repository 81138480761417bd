/*
 * Exercises SFXManager and TasksManager directly through their Instance properties without loading
 * a scene, advancing time with Frames. The SFXManager tests cover one-shot, looping, conditional
 * and sequenced playback, volume limits, a scene-wide pause, and settings that pass to the next
 * instance through Sfx.sav. The TasksManager tests follow a task from GetClearTask through
 * activation and its events to its removal from TaskItems. Frame counts are sized against
 * half-second clips and task durations, so they depend on the host's frame timing.
 */
using System.IO;
using UnityEngine;
using Xunit;

// SFXManager and TasksManager, started from a call.
public class SfxManagerTests : HostTest
{
    [Fact]
    public void PlaysOnceThenALoopUntilStopped()
    {
        var sfx = SFXManager.Instance;
        // Clip(0.5f) lasts half a second; after 41 frames it has finished and raised
        // AudioPlayEnded, and its object is destroyed, which Unity's bool conversion reports as
        // false.
        var once = sfx.PlayOnceAudio(PlayAudioType.Sound, Clip(0.5f), 0f);
        var ended = false;
        once.AudioPlayEnded += () => ended = true;
        Frames(1);
        Assert.True(once.GetComponent<AudioSource>().isPlaying);
        Frames(40);
        Assert.True(ended);
        Assert.False(once);

        // A looping half-second clip starts twice within 50 frames, and StopLoopAudio takes a
        // frame to destroy its object.
        var loop = sfx.PlayLoopAudio(PlayAudioType.Sound, Clip(0.5f), 0f, 0f);
        var starts = 0;
        loop.AudioPlayStarted += () => starts++;
        Frames(50);
        Assert.Equal(2, starts);
        sfx.StopLoopAudio(loop);
        Frames(1);
        Assert.False(loop);
    }

    [Fact]
    public void LoopWithConditionPlaysOnlyWhileItHolds()
    {
        var holds = false;
        // The condition is checked during playback: ten frames of false keep the source silent,
        // and it plays within two frames of turning true.
        var loop = SFXManager.Instance.PlayLoopAudioWithCondition(PlayAudioType.Sound, Clip(0.5f), 0f, 0f, () => holds);
        Frames(10);
        Assert.False(loop.GetComponent<AudioSource>().isPlaying);
        holds = true;
        Frames(2);
        Assert.True(loop.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void MusicSequenceFollowsTheMusicVolume()
    {
        var sfx = SFXManager.Instance;
        sfx.SetMusicVolume(0.25f);
        var finished = false;
        sfx.PlayAudioSequence(PlayAudioType.Music, new[] { Clip(0.5f), Clip(0.5f) }, 0f, 0f, () => finished = true);
        // The music volume set beforehand is already on the new source, which is found by its
        // object name.
        Assert.Equal(0.25f, GameObject.Find("Sound - Clip").GetComponent<AudioSource>().volume);
        Frames(70);
        Assert.True(finished);
    }

    [Fact]
    public void VolumeIsClampedAndZeroMutes()
    {
        var sfx = SFXManager.Instance;
        var changes = 0;
        SFXManager.SfxEventHendler handler = _ => changes++;
        SFXManager.SoundVolumeChanged += handler;
        // Out-of-range values are clamped to 0..1, and both calls raise SoundVolumeChanged for a
        // count of 2; the music call does not raise it, and zero volume mutes only the sound
        // source.
        sfx.SetSoundVolume(3f);
        Assert.Equal(1f, sfx.GetSoundVolume());
        sfx.SetSoundVolume(-1f);
        Assert.Equal(0f, sfx.GetSoundVolume());
        Assert.True(SFXManager.SoundsAudioSource.mute);
        sfx.SetMusicVolume(0.5f);
        Assert.False(SFXManager.MusicAudioSource.mute);
        SFXManager.SoundVolumeChanged -= handler;
        Assert.Equal(2, changes);
    }

    [Fact]
    public void SettingsAreSavedAtQuitAndLoadedByTheNextInstance()
    {
        var sfx = SFXManager.Instance;
        // Music is switched off and sound volume set to 0.4; quitting writes Sfx.sav in this
        // test's data folder, and after Host.Reset a new instance reads those values back.
        sfx.ChangeMusicState();
        sfx.SetSoundVolume(0.4f);
        Application.Quit();
        Assert.True(File.Exists(Application.persistentDataPath + "/Sfx.sav"));
        Host.Reset();
        var next = SFXManager.Instance;
        Assert.NotSame(sfx, next);
        Assert.False(next.MusicEnabled);
        Assert.True(next.SoundEnabled);
        Assert.Equal(0.4f, next.GetSoundVolume());
    }

    [Fact]
    public void PauseTheWholeScene()
    {
        var once = SFXManager.Instance.PlayOnceAudio(PlayAudioType.Sound, Clip(1f), 0f).GetComponent<AudioSource>();
        Frames(1);
        // false pauses a playing source and true resumes it.
        SFXManager.Instance.ChangeAudioStateAtWholeScene(false);
        Assert.False(once.isPlaying);
        SFXManager.Instance.ChangeAudioStateAtWholeScene(true);
        Assert.True(once.isPlaying);
    }
}

public class TasksManagerTests : HostTest
{
    [Fact]
    public void TaskWorksForItsTimeThenIsUnregisteredAndDestroyed()
    {
        var task = TasksManager.Instance.GetClearTask("Timer");
        int started = 0, work = 0, ended = 0;
        task.OnTaskStarted += () => started++;
        task.OnTaskWork += () => work++;
        task.OnTaskEnded += () => ended++;
        // Over a 0.5 s task, 20 frames start it without ending it; by 40 frames it has ended once,
        // and the work count is checked as a range to allow for frame timing.
        task.Activate(new TasksManagerItem.TaskDefaultParams(0f, 0.5f, true));
        Frames(20);
        Assert.Equal(1, started);
        Assert.Equal(0, ended);
        Frames(20);
        Assert.InRange(work, 29, 31);
        Assert.Equal(1, ended);
        Assert.Empty(TasksManager.Instance.TaskItems);
        // With true as the third argument the ended task's object is destroyed, while the
        // condition task below passes false and its object stays alive.
        Assert.False(task);
    }

    [Fact]
    public void ConditionTaskEndsWhenItsConditionHolds()
    {
        var holds = false;
        var task = TasksManager.Instance.GetClearTask("Wait");
        var ended = false;
        task.OnTaskEnded += () => ended = true;
        // The end follows the condition, not the 0.1 value: 30 frames of false leave the task
        // running.
        task.ActivateWithCondition(new TasksManagerItem.TaskWithConditionParams(0f, 0.1f, false), () => holds);
        Frames(30);
        Assert.False(ended);
        holds = true;
        Frames(10);
        Assert.True(ended);
        Assert.Empty(TasksManager.Instance.TaskItems);
        Assert.True(task);
    }

    [Fact]
    public void DeactivateUnregistersAndDisposeRemovesAll()
    {
        var manager = TasksManager.Instance;
        var first = manager.GetClearTask("First");
        var second = manager.GetClearTask("Second");
        var deactivated = false;
        first.OnTaskDeactivated += () => deactivated = true;
        first.Activate(new TasksManagerItem.TaskDefaultParams(0f, 5f, false));
        // Deactivate raises OnTaskDeactivated and unregisters first at once, while second stays
        // registered without being activated, so GetClearTask alone registers a task.
        first.Deactivate();
        Assert.True(deactivated);
        Assert.Equal(new[] { second }, manager.TaskItems);
        // DisposseTasks destroys the remaining tasks after a frame and empties the list; first,
        // already unregistered, stays alive.
        manager.DisposseTasks();
        Frames(1);
        Assert.Empty(manager.TaskItems);
        Assert.False(second);
        Assert.True(first);
    }
}
