/*
 * Implements the loop item for SFXManager. After the base class's activation, a coroutine replays
 * the clip on the item's AudioSource with a gap between plays, optionally gated by a condition.
 * The start and end callbacks are raised around each play. Both loops continue only while the
 * object is active in the hierarchy.
 */
using System.Collections;
using UnityEngine;

public class SFXManagerItemBase_PlayLoop : SFXManagerItemBase
{
    [SerializeField]
    [Header("Loop Sound Item Info")]
    protected float LoopSecDelay;

    public override void Activate(AudioClip loppedAudioClip, float startDelay, float loopsDelay)
    {
        base.Activate(loppedAudioClip,startDelay, loopsDelay);
        // The coroutine runs alongside whatever the base Activate started.
        StartCoroutine(LoopPlayCoroutine(startDelay, loopsDelay));
    }

    public override void ActivateWithCondition(AudioClip clip, float startDelay, float loopsDelay, SFXManager.PlayCondition playCondition)
    {
        base.ActivateWithCondition(clip, startDelay, loopsDelay, playCondition);
        StartCoroutine(LoopPlayCoroutineWithCondition(startDelay, loopsDelay, playCondition));
    }

    IEnumerator LoopPlayCoroutine(float startDelay, float loopsDelay)
    {
        yield return new WaitForSeconds(startDelay);

        while (gameObject.activeInHierarchy)
        {
            MAudioSource.clip = Clip;
            MAudioSource.Play();

            CallAudioPlayStarted();

            // The end callback comes after both the clip length and the gap. With a 2 s clip and
            // loopsDelay 1, ends are reported 3 s and 6 s after startDelay, and each next play
            // starts right away.
            yield return new WaitForSeconds(MAudioSource.clip.length);
            yield return new WaitForSeconds(loopsDelay);

            CallAudioPlayEnded();
        }
    }
    IEnumerator LoopPlayCoroutineWithCondition(float startDelay, float loopsDelay, SFXManager.PlayCondition playCondition)
    {
        yield return new WaitForSeconds(startDelay);

        while (gameObject.activeInHierarchy)
        {
            // The condition is checked before the gap and again after it, so a condition that
            // turns false during the gap skips that play.
            if (playCondition())
            {
                yield return new WaitForSeconds(loopsDelay);
                if (playCondition())
                {
                    MAudioSource.clip = Clip;
                    MAudioSource.Play();

                    CallAudioPlayStarted();

                    // In the conditional loop the gap comes before each play, not after it.
                    yield return new WaitForSeconds(MAudioSource.clip.length);
                    CallAudioPlayEnded();
                }
            }
            else
            {
                // While the condition is false, it is polled once per frame.
                yield return null;
            }
        }
    }

    public override void Dectivate()
    {
        base.Dectivate();
    }

    public override void Dectivate(float fadeSpeed)
    {
        base.Dectivate(fadeSpeed);
    }
}
