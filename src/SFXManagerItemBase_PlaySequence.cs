/*
 * Plays an array of clips one after another by spawning a one-shot item for each through
 * SFXManager. It waits for each clip's length plus changeDelay before the next, then calls the
 * finish action, the end callback and Dectivate.
 */
using System;
using System.Collections;
using UnityEngine;

public class SFXManagerItemBase_PlaySequence : SFXManagerItemBase
{
    private PlayAudioType _playAudioType;

    public void Activate(PlayAudioType soundType,AudioClip[] clips, float delay, Action finishAction = null)
    {
        // The type is stored for the coroutine, which passes it to every spawned one-shot.
        _playAudioType = soundType;
        StartCoroutine(ActivateCoroutine(clips, delay, finishAction));
       
    }

    private IEnumerator ActivateCoroutine(AudioClip[] clips, float changeDelay=0, Action clipsPlayFinish = null)
    {
        // The start callback fires once for the whole sequence, not per clip. An empty array goes
        // straight to the finish steps.
        CallAudioPlayStarted();
        foreach (var audioClip in clips)
        {
            SFXManager.Instance.PlayOnceAudio(_playAudioType, audioClip, 0);
            yield return new WaitForSeconds(audioClip.length);
            // changeDelay is also waited after the last clip, before the finish action runs.
            yield return new WaitForSeconds(changeDelay);
        }

        if (clipsPlayFinish!=null)
        {
            clipsPlayFinish();
        }
        CallAudioPlayEnded();

       Dectivate();
    }
}
