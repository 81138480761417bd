/*
 * Empty marker that excludes its audio source from GameManager's pause and replay.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class BackgroundMusicAudioSource : MonoBehaviour
{
}
