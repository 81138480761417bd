/*
 * Implements the one-shot item. It waits startDelay, plays the clip on its own AudioSource with
 * the start and end callbacks around it, and destroys its GameObject 0.1 seconds after the clip
 * ends.
 */
using System.Collections;
using UnityEngine;

public class SFXManagerItemBase_PlayOnce : SFXManagerItemBase
{
    public override void Activate(AudioClip audioClip, float startDelay)
    {
        base.Activate(audioClip, startDelay);
        StartCoroutine(ActivateCoroutine(audioClip, startDelay));
    }
    private IEnumerator ActivateCoroutine(AudioClip audioClip, float startDelay)
    {
        yield return new WaitForSeconds(startDelay);
            
        MAudioSource.clip = audioClip;
        MAudioSource.Play();

        CallAudioPlayStarted();

        // The wait uses the clip's length, so the end callback fires when playback reaches the
        // end.
        yield return new WaitForSeconds(MAudioSource.clip.length);
        CallAudioPlayEnded();

        Destroy(gameObject, 0.1f);
    }
}
