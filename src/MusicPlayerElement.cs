/*
 * Represents one song instance. Init, called by MusicPlayer right after instantiation, reads the
 * clip from its AudioSource, reports the artist and title back, schedules its own destruction when
 * the clip ends, and follows the player's audio-enabled flag. It moves itself to the main camera's
 * position whenever it finds a camera.
 */
using UnityEngine;

public class MusicPlayerElement : MonoBehaviour
{
    public string autor;
    public string songName;
    private AudioClip audioClip;
    private AudioSource audioSource;
    private GameObject cam;
    private Transform myTransform;
    private MusicPlayer player;

    public void Init(MusicPlayer ownPlayer)
    {

        DontDestroyOnLoad(gameObject);


        audioSource = gameObject.GetComponent<AudioSource>();
        audioClip = audioSource.clip;
        player = ownPlayer;

        // NextSong schedules the next song from this clip's length, so the next one is due as this
        // object is destroyed.
        player.NextSong(autor, songName, audioClip);
        Destroy(gameObject, audioClip.length);
        // myTransform must be set before Update uses it, which only happens once Init has run.
        myTransform = gameObject.transform;

        // Applies the current flag immediately, before subscribing to later changes.
        ChangeAudioState(player.AudioEnabled);

        player.AudioStateChanged += ChangeAudioState;
    }

    public void ChangeAudioState(bool audioActive)
    {
        var source = GetComponent<AudioSource>();
        if (audioActive)
        {
            source.UnPause();
        }
        else
        {
            source.Pause();
        }
    }

    void Update()
    {
        // Looks up the camera each frame until a MainCamera-tagged object exists, then snaps to it
        // once. A destroyed camera reads as null, so after a scene change the element finds the
        // new camera and moves again.
        if (!cam)
        {
            cam = GameObject.FindGameObjectWithTag("MainCamera");
            myTransform.position = cam.transform.position;
        }
    }

    void OnDestroy()
    {
        if (player != null)
        {
            // Detaches from the persistent player so that its event does not call into this
            // destroyed element.
            player.AudioStateChanged -= ChangeAudioState;
        }
    }
}
