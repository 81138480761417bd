/*
 * Plays a random stream of song prefabs that persists across scene loads. Six seconds after Start
 * it instantiates a MusicPlayerElement, whose Init calls NextSong back. NextSong shows the artist
 * and title, raises the label animation for one second, and schedules the next instantiation after
 * the clip's length. An on/off flag is broadcast through AudioStateChanged to the playing
 * elements.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class MusicPlayer : MonoBehaviour
{
    public Action<bool> AudioStateChanged;
    public MusicPlayerElement[] songs;
    public Text label;
    public Animator animator;
    private int rand;
    private int currentSong;

    public bool AudioEnabled = true;

    private void Start()
    {
        DontDestroyOnLoad(gameObject);
        gameObject.tag = "MusicPlayer";
        // The first song starts by name-based Invoke after a fixed 6 second delay.
        Invoke("InstNextPrefab", 6);
    }

    public void NextSong(string autor, string songName, AudioClip audioClip)
    {
        if (animator)
        {
            animator.SetBool("Play", true);
        }
        label.text = autor + " - " + songName;
        Invoke("DisableTab", 1);
        // Chains playback: each song schedules the next one after its own clip length.
        Invoke("InstNextPrefab", audioClip.length);
    }

    private void InstNextPrefab()
    {
        //player indexing
        rand = UnityEngine.Random.Range(0, songs.Length);
        // When the random pick equals the current song, one more pick is drawn, and that pick may
        // still repeat it.
        if (currentSong != rand)
        {
            currentSong = rand;
        }
        else
        {
            currentSong = UnityEngine.Random.Range(0, songs.Length);
        }

        var instatiateObject = Instantiate(songs[currentSong]);
        instatiateObject.Init(this);
        instatiateObject.transform.SetParent(transform);
    }

    public void ChangeAudioEnabledState(bool state)
    {
        // The stored flag is read by each new element in Init, so songs started later follow it
        // too.
        AudioEnabled = state;

        if (AudioStateChanged != null)
        {
            AudioStateChanged(state);
        }
    }

    /// <summary>
    /// Runs one second after NextSong and clears the same animator flag.
    /// </summary>
    void DisableTab()
    {
        if (animator)
        {
            animator.SetBool("Play", false);
        }
    }
}
