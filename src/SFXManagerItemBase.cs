/*
 * Base class for one audio item that SFXManager drives. Init binds the owner, the type and the
 * AudioSource, subscribes to the static volume event for that type, and sets the volume to 100% of
 * the manager's level. The volume always equals the manager volume times the item's percentage.
 * The Activate overloads only store a clip for subclasses to play. Dectivate destroys the object
 * at once or after a fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SFXManagerItemBase : MonoBehaviour
{
    [Header("Item Base Info")]
    [SerializeField]
    protected AudioClip Clip;

    /// <summary>
    /// Fetched from the same GameObject in Init, and null before that.
    /// </summary>
    protected AudioSource MAudioSource;


    public delegate void PlayHandler();

    public event PlayHandler AudioPlayStarted;

    public event PlayHandler AudioPlayEnded;

    protected bool _paused;
    protected SFXManager Owner;

    protected PlayAudioType Audiotype;

    /// <summary>
    /// For example, 50 with a manager volume of 0.8 gives 0.4.
    /// </summary>
    private int _volumeInPercentage;

    /// <summary>
    /// Owner and Audiotype must be set before the call to SetVolumePercentage, which reads them.
    /// </summary>
    public virtual void Init(SFXManager owner, PlayAudioType type)
    {
        Owner = owner;

        Audiotype = type;
        MAudioSource = GetComponent<AudioSource>();
        // Only Sound and Music subscribe; any other type logs a warning and ignores later volume
        // changes.
        switch (type)
        {
            case PlayAudioType.Sound:
                SFXManager.SoundVolumeChanged += SfxManagerOnSoundVolumeChanged;
                break;
            case PlayAudioType.Music:
                SFXManager.MusicVolumeChanged += SfxManagerOnMusicVolumeChanged;
                break;
            default:
                Debug.LogWarning("Not set logic for type:" + type, this);
                break;
        }

        SetVolumePercentage(100);
    }


    public virtual void SfxManagerOnMusicVolumeChanged(SFXManager sfxManager)
    {
        MAudioSource.volume = sfxManager.GetMusicVolume() * (_volumeInPercentage / 100f);
    }

    public virtual void SfxManagerOnSoundVolumeChanged(SFXManager sfxManager)
    {
        MAudioSource.volume = sfxManager.GetSoundVolume() * (_volumeInPercentage / 100f);
    }

    /// <summary>
    /// The base only stores the clip. The delays are for overrides.
    /// </summary>
    public virtual void Activate(AudioClip loppedAudioClip, float startDelay, float loopsDelay)
    {
        Clip = loppedAudioClip;
    }

    public virtual void Activate(AudioClip audioClip, float startDelay)
    {
        Clip = audioClip;
    }

    public virtual void ActivateWithCondition(AudioClip clip, float startDelay, float loopsDelay,
        SFXManager.PlayCondition playCondition)
    {
        Clip = clip;
    }




    public virtual void Dectivate()
    {
        // This also cancels any fade that is running before the object is destroyed.
        StopAllCoroutines();
        Destroy(gameObject);
    }

    public virtual void Dectivate(float fadeSpeed)
    {
        // Stopping first keeps only one fade running if this is called again.
        StopAllCoroutines();
        StartCoroutine(DeactivateFade(fadeSpeed));

    }

    private IEnumerator DeactivateFade(float speed = 0.2f)
    {
        // Volume drops by speed units per second, so 0.5 from 1.0 takes about 2 s. The loop ends
        // only when the volume reaches 0, which needs a positive speed.
        while (MAudioSource.volume > 0)
        {
            MAudioSource.volume -= Time.deltaTime * speed;
            yield return null;
        }
        Destroy(gameObject);

    }



    public virtual void Pause()
    {
        _paused = true;
    }

    public virtual void Unpause()
    {
        _paused = false;
    }

    /// <summary>
    /// Вызывает событие AudioPlayStarted
    /// </summary>
    protected void CallAudioPlayStarted()
    {
        // An event with no subscribers is null, so it is checked before raising.
        if (AudioPlayStarted != null)
            AudioPlayStarted();
    }

    /// <summary>
    /// Вызывает событие AudioPlayEnded
    /// </summary>
    protected void CallAudioPlayEnded()
    {
        if (AudioPlayEnded != null)
            AudioPlayEnded();
    }

    /// <summary>
    /// Устанавливает клип для проигрывания
    /// Осторожно! метод переустанавливает AudioClip, при этом не останавливая уже проигрываемый.
    /// </summary>
    /// <param name="clip"></param>
    public void SetClipTo(AudioClip clip)
    {
        Clip = clip;
    }

    /// <summary>
    /// This sets an absolute volume that ignores the manager and the percentage. The next volume
    /// event overwrites it.
    /// </summary>
    public void SetVolume(float volume)
    {
        if (MAudioSource != null)
        {
            MAudioSource.volume = volume;
        }
        else
        {
            Debug.LogWarning("No find audio source. Volume NOT CHANGED");
        }
    }

    public void SetVolumePercentage(int volumeInPercentage)
    {
        // The percentage is kept even without an AudioSource, so later volume events still use it.
        _volumeInPercentage = volumeInPercentage;
        if (MAudioSource != null)
        {
            float tempVolume = 1;
            switch (Audiotype)
            {
                case PlayAudioType.Sound:
                    tempVolume = Owner.GetSoundVolume();
                    break;
                case PlayAudioType.Music:
                    tempVolume = Owner.GetMusicVolume();
                    break;
                default:
                    Debug.LogWarning("Not set logic for type:" + Audiotype, this);
                    break;
            }
            MAudioSource.volume = tempVolume * (volumeInPercentage / 100f);
        }
        else
        {
            Debug.LogWarning("No find audio source. Volume NOT CHANGED");
        }
    }

    void OnDestroy()
    {
        // The events are static, so both handlers are removed to stop calls into a destroyed item.
        // Removing a handler that was never added has no effect.
        SFXManager.MusicVolumeChanged -= SfxManagerOnMusicVolumeChanged;
        SFXManager.SoundVolumeChanged -= SfxManagerOnSoundVolumeChanged;
    }
}
