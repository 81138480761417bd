/*
 * Lazily creates a single audio manager. The Instance getter builds a GameObject with child music
 * and sound AudioSources, loads on/off flags and volumes from Sfx.sav in persistentDataPath, and
 * raises static events when states, volumes or loaded data change. Per-clip GameObjects are
 * spawned for one-shot, looped, conditional-loop and sequenced playback. Loop and sequence items
 * are kept in a list so they can be stopped later, and settings are written back when the
 * application quits.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;


/// <summary>
/// Passed to each spawned item's Init to mark the clip as a sound or music.
/// </summary>
public enum PlayAudioType
{
    Sound,
    Music
}

/// <summary>
/// All audio managment throw this class
/// </summary>
public class SFXManager : MonoBehaviour
{

    /// <summary>
    /// Every static event passes the manager itself, so listeners can read its flags and volumes.
    /// </summary>
    public delegate void SfxEventHendler(SFXManager sfxManager);
    public static event SfxEventHendler MusicStateChanged;
    public static event SfxEventHendler SoundStateChanged;
    public static event SfxEventHendler MusicVolumeChanged;
    public static event SfxEventHendler SoundVolumeChanged;

    public static event SfxEventHendler LoadData;

    /// <summary>
    /// Null until Instance is first read.
    /// </summary>
    private static SFXManager _instance;
    public static SFXManager Instance
    {
        get
        {
            // The static source fields are assigned only in this branch, so Instance must be read
            // before any method that touches MusicAudioSource or SoundsAudioSource.
            if (_instance == null)
            {
                _instance = new GameObject("SFXManager").AddComponent<SFXManager>();

                MusicAudioSource = new GameObject("MusicSource").AddComponent<AudioSource>();
                MusicAudioSource.playOnAwake = false;
                MusicAudioSource.transform.SetParent(_instance.transform);

                SoundsAudioSource = new GameObject("SoundSource").AddComponent<AudioSource>();
                SoundsAudioSource.playOnAwake = false;
                SoundsAudioSource.transform.SetParent(_instance.transform);

                // _instance is already set at this point, so this call goes to the else branch and
                // then loads the save file instead of creating again.
                Instance.LoadSFXManagerData();

            }
            else
            {
                // Every later access scans the scene and removes other SFXManager objects.
                _instance.Init();
            }
            return _instance;
        }
    }

    void Awake()
    {
        
    }

    /// <summary>
    /// Destroy double objects
    /// </summary>
    public void Init()
    {
        // Destroys the whole GameObject of every other SFXManager found. DestroyImmediate removes
        // them before the call returns, so only this manager's object remains.
        var instances = FindObjectsOfType<SFXManager>();
        foreach (var inst in instances)
        {
            if (!inst.gameObject.Equals(gameObject))
            {
                DestroyImmediate(inst.gameObject);
            }
        }
    }

    /// <summary>
    /// Holds a snapshot of the four persisted settings. WriteSavedData writes it field by field,
    /// not through a serializer.
    /// </summary>
    [Serializable]
    public class SFXSavedData
    {
        public bool MusicEnabled;
        public bool SoundEnabled;
        public float MusicVolume;
        public float SoundVolume;

        public SFXSavedData(bool musicEnabled, bool soundEnabled, float musicVolume, float soundVolume)
        {
            MusicEnabled = musicEnabled;
            SoundEnabled = soundEnabled;
            MusicVolume = musicVolume;
            SoundVolume = soundVolume;
        }
    }

    /// <summary>
    /// Binary layout: two one-byte bools, then two 4-byte floats, 10 bytes in all. ReadSavedData
    /// must read them in the same order.
    /// </summary>
    private static void WriteSavedData(Stream stream, SFXSavedData savedData)
    {
        var writer = new BinaryWriter(stream);
        writer.Write(savedData.MusicEnabled);
        writer.Write(savedData.SoundEnabled);
        writer.Write(savedData.MusicVolume);
        writer.Write(savedData.SoundVolume);
        // Flush pushes the bytes into the stream before the caller's using block closes it. The
        // writer itself is not disposed here.
        writer.Flush();
    }

    private static SFXSavedData ReadSavedData(Stream stream)
    {
        var reader = new BinaryReader(stream);
        var musicEnabled = reader.ReadBoolean();
        var soundEnabled = reader.ReadBoolean();
        var musicVolume = reader.ReadSingle();
        var soundVolume = reader.ReadSingle();
        return new SFXSavedData(musicEnabled, soundEnabled, musicVolume, soundVolume);
    }

    public void SaveSFXManagerData()
    {
        // The same path is built in LoadSFXManagerData, and both must match.
        var fileName = Application.persistentDataPath + "/Sfx.sav";

        var savedData = new SFXSavedData(MusicEnabled, SoundEnabled, GetMusicVolume(), GetSoundVolume());

        // FileMode.Open writes over the existing bytes from the start without truncating. The
        // record has a fixed 10-byte size, so it replaces the same span each time.
        if (File.Exists(fileName))
        {
            using (var file = new FileStream(fileName, FileMode.Open))
            {
                WriteSavedData(file, savedData);
            }

        }
        else
        {
            using (var file = new FileStream(fileName, FileMode.Create))
            {
                WriteSavedData(file, savedData);
            }
        }
    }
    public void LoadSFXManagerData()
    {
        var fileName = Application.persistentDataPath + "/Sfx.sav";

        if (File.Exists(fileName))
        {
            SFXSavedData savedData = null;

            using (var file = new FileStream(fileName, FileMode.Open))
            {
                savedData = ReadSavedData(file);
            }

            if (savedData != null)
            {
                MusicEnabled = savedData.MusicEnabled;
                SoundEnabled = savedData.SoundEnabled;
                
               // Volumes go through the setters, so clamping, muting at zero and the volume events
               // also apply to loaded values.
               SetMusicVolume( savedData.MusicVolume);
                SetSoundVolume(savedData.SoundVolume);
            }
        }
        else
        {
            // With no file yet, both channels are enabled at full volume.
            MusicEnabled = true;
            SoundEnabled = true;
        
            SetMusicVolume(1);
            SetSoundVolume(1);
        }

        // LoadData fires in both cases, after the flags and volumes are set.
        if (LoadData != null)
        {
            LoadData(this);
        }

    }

    public float GetMusicVolume()
    {
        return MusicAudioSource.volume;
    }

    public float GetSoundVolume()
    {
        return SoundsAudioSource.volume;
    }

    /// <summary>
    /// Shared by every item and by the static getter. Only the Instance getter assigns them.
    /// </summary>
    public static AudioSource MusicAudioSource;
    public static AudioSource SoundsAudioSource;

    /// <summary>
    /// These flags are toggled by ChangeSoundState and ChangeMusicState and are saved on quit.
    /// TurnOffSounds and TurnOffMusic change mute without touching them.
    /// </summary>
    public bool SoundEnabled;
    public bool MusicEnabled;

    public void PlayOneShotAudio(AudioClip clip, float volume)
    {
        // PlayOneShot scales by the source volume, so the heard level is volume times the sound
        // volume. One-shots on this shared source can overlap.
        SoundsAudioSource.PlayOneShot(clip, volume);
    }
    /// <summary>
    /// The scale equals the source's own volume, so at a sound volume of 0.5 the clip plays at
    /// about 0.25.
    /// </summary>
    public void PlayOneShotAudio(AudioClip clip, Action playFinishAction=null)
    {
        SoundsAudioSource.PlayOneShot(clip, GetSoundVolume());
    }
    /// <summary>
    /// Spawns a standalone object with its own AudioSource. The item destroys itself after playing,
    /// so it is not added to the tracked list.
    /// </summary>
    public SFXManagerItemBase_PlayOnce PlayOnceAudio(PlayAudioType type,AudioClip clip, float startDelay)
    {
        var soundObject = new GameObject("Sound - " + clip.name);
        var audioSource = soundObject.AddComponent<AudioSource>();
        audioSource.playOnAwake = false;

        var playOnceSound = soundObject.AddComponent<SFXManagerItemBase_PlayOnce>();
        playOnceSound.Init(this, type);
        playOnceSound.Activate(clip, startDelay);

        return playOnceSound;
    }
    public SFXManagerItemBase_PlayLoop PlayLoopAudio(PlayAudioType type, AudioClip clip, float startDelay, float loopsDelay)
    {
        GameObject soundObject = new GameObject("Loop Sound - " + clip.name);
        var audioSource = soundObject.AddComponent<AudioSource>();
        audioSource.playOnAwake = false;

        var loopSound = soundObject.AddComponent<SFXManagerItemBase_PlayLoop>();
        loopSound.Init(this, type);
        loopSound.Activate(clip, startDelay, loopsDelay);

        // Tracked so that StopLoopAudio can find it later.
        _allLoopedSoundsObjects.Add(loopSound);

        return loopSound;
    }

    /// <summary>
    /// Works like PlayLoopAudio, but the item plays only while playCondition returns true.
    /// </summary>
    public SFXManagerItemBase_PlayLoop PlayLoopAudioWithCondition(PlayAudioType type, AudioClip clip, float startDelay, float loopsDelay, PlayCondition playCondition)
    {
        var soundObject = new GameObject("Loop Sound with condition - " + clip.name);
        var audioSource = soundObject.AddComponent<AudioSource>();
        audioSource.playOnAwake = false;

        var loopSound = soundObject.AddComponent<SFXManagerItemBase_PlayLoop>();
        loopSound.Init(this, type);
        loopSound.ActivateWithCondition(clip, startDelay, loopsDelay, playCondition);

        _allLoopedSoundsObjects.Add(loopSound);

        return loopSound;
    }

    public void StopLoopAudio<T>(T item) where T : SFXManagerItemBase
    {
        // Matches by Equals against the tracked list. An item not created by the loop or sequence
        // methods is not found and nothing happens.
        var obj = _allLoopedSoundsObjects.Find(x => x.Equals(item));

        if (obj!=null)
        {
            obj.Dectivate();
        }
    }

    private readonly List<SFXManagerItemBase> _allLoopedSoundsObjects = new List<SFXManagerItemBase>();

    /// <summary>
    /// The sequence object asks Instance.PlayOnceAudio for each clip in turn, so each clip plays on
    /// its own spawned object.
    /// </summary>
    public SFXManagerItemBase_PlaySequence PlayAudioSequence(PlayAudioType audioType, AudioClip[] clips, float startDelay, float changeDelay = 0, Action clipsPlayFinish = null)
    {
        var soundObject = new GameObject("Sequence audios - " + clips.Length);
        var audioSource = soundObject.AddComponent<AudioSource>();
        audioSource.playOnAwake = false;

        var loopSound = soundObject.AddComponent<SFXManagerItemBase_PlaySequence>();
        loopSound.Init(this, audioType);
        loopSound.Activate(audioType, clips, changeDelay, clipsPlayFinish);

        _allLoopedSoundsObjects.Add(loopSound);

        return loopSound;
    }

    /// <summary>
    /// true mutes and pauses the shared sound source, and false unmutes it and calls Play.
    /// SoundEnabled is not changed.
    /// </summary>
    public void TurnOffSounds(bool val = false)
    {
        if (val)
        {
            SoundsAudioSource.mute = true;
            SoundsAudioSource.Pause();
        }
        else
        {
            SoundsAudioSource.mute = false;
            SoundsAudioSource.Play();
        }

        if (SoundStateChanged != null)
        {
            SoundStateChanged(this);

        }

    }

    /// <summary>
    /// Music counterpart of TurnOffSounds. MusicEnabled is not changed.
    /// </summary>
    public void TurnOffMusic(bool val = false)
    {
        if (val)
        {
            MusicAudioSource.mute = true;
            MusicAudioSource.Pause();
        }
        else
        {
            MusicAudioSource.mute = false;
            MusicAudioSource.Play();
        }

        if (MusicStateChanged != null)
        {
            MusicStateChanged(this);
        }

    }

    /// <summary>
    /// Pauses or resumes every active AudioSource found in the loaded scenes, including the
    /// manager's own. true resumes.
    /// </summary>
    public void ChangeAudioStateAtWholeScene(bool val)
    {
        var audioSources = FindObjectsOfType<AudioSource>();
        foreach (var audioSource in audioSources)
        {
            if (val)
            {
                audioSource.UnPause();
            }
            else
            {
                audioSource.Pause();
            }

        }
    }

    /// <summary>
    /// Unlike TurnOffMusic, this flips the saved flag but leaves mute alone, so a source muted at
    /// volume 0 stays silent.
    /// </summary>
    public void ChangeMusicState()
    {
        MusicEnabled = !MusicEnabled;
        if (MusicEnabled)
        {
           MusicAudioSource.Play();
        }
        else
        {
           MusicAudioSource.Pause();
        }

        if (MusicStateChanged != null)
        {
            MusicStateChanged(this);
        }
    }

    /// <summary>
    /// Sound counterpart of ChangeMusicState, with the same effect on the flag and mute.
    /// </summary>
    public void ChangeSoundState()
    {
        SoundEnabled = !SoundEnabled;
        if (SoundEnabled)
        {
            SoundsAudioSource.Play();
        }
        else
        {
            SoundsAudioSource.Pause();
        }

        if (SoundStateChanged != null)
        {
            SoundStateChanged(this);
        }
    }

    public void SetMusicVolume(float newVolume)
    {
        MusicAudioSource.volume = newVolume;
        // Clamps to the range 0 to 1 after assignment, so 1.5 becomes 1 and -0.2 becomes 0.
        MusicAudioSource.volume = Mathf.Clamp(MusicAudioSource.volume,0,1);
    
        // A volume of 0 also mutes the source, and any positive value unmutes it.
        if (MusicAudioSource.volume<=0)
        {
            MusicAudioSource.mute = true;
        }
        else
        {
            MusicAudioSource.mute = false;
        }

        if (MusicVolumeChanged != null)
        {
            MusicVolumeChanged(this);
        }
    
    }

    public void SetSoundVolume(float newVolume)
    {
        SoundsAudioSource.volume = newVolume;
        // Same rule as music: the volume is clamped to 0 to 1, a value of 0 mutes, and a positive
        // value unmutes.
        SoundsAudioSource.volume = Mathf.Clamp(SoundsAudioSource.volume, 0, 1);

        if (SoundsAudioSource.volume <= 0)
        {
            SoundsAudioSource.mute = true;
        }
        else
        {
            SoundsAudioSource.mute = false;
        }

        if (SoundVolumeChanged != null)
        {
            SoundVolumeChanged(this);
        }
     
    }

    /// <summary>
    /// Unity calls this on quit, so the current flags and volumes are saved to Sfx.sav.
    /// </summary>
    public void OnApplicationQuit()
    {
        SaveSFXManagerData();
    }

    /// <summary>
    /// Polled by conditional loop items. true allows playback.
    /// </summary>
    public delegate bool PlayCondition();
}
