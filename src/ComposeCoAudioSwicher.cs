/*
 * Sound on/off button. Init reads the saved setting, pauses or unpauses every audio source to
 * match, informs the MusicPlayer and shows the matching sprite. Activate flips the setting,
 * applies it the same way, saves it as 1 or 0 and refreshes the icon. GameManager reads the same
 * GameAudioEnabled key, so both scripts agree on the setting.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComposeCoAudioSwicher : ComposeComponent
{
    [SerializeField]
    private bool AudioEnabled;

    [SerializeField]
    private Sprite[] AudioStatesSprites;

    private Image _mImage;

	// Use this for initialization
	void Awake () 
    {
        Init();
	}

    public override void Init()
    {
        GetComponent<Button>().onClick.AddListener(Activate);

        _mImage = GetComponent<Image>();

        int audioEnabled = PlayerPrefs.GetInt("GameAudioEnabled");

        // Any nonzero saved value counts as on; a missing key reads as 0 and counts as off.
        if (audioEnabled == 0)
        {
            AudioEnabled = false;
        }
        else
        {
            AudioEnabled = true;
        }

        //get all audio sources and set audio state
        AudioSource[] allAs = FindObjectsOfType<AudioSource>();
        foreach (AudioSource audioSource in allAs)
        {
            if (AudioEnabled)
            {
                audioSource.UnPause();
            }
            else
            {
                audioSource.Pause();
            }
        }
        ChangeMusicPlayerState();
        UpdateUI();
    }

    void Start()
    {
        // Runs again after every object's Awake, so a MusicPlayer set up during Awake also
        // receives the state.
        ChangeMusicPlayerState();
    }

    private void ChangeMusicPlayerState()
    {
        MusicPlayer musicPlayer = FindObjectOfType<MusicPlayer>();
        if (musicPlayer!=null)
            musicPlayer.ChangeAudioEnabledState(AudioEnabled);
    }

    public void UpdateUI()
    {
        if (!AudioEnabled)
        {
            _mImage.sprite = AudioStatesSprites[0];
        }
        else
        {
            _mImage.sprite = AudioStatesSprites[1];
        }
    }

    public override void Activate()
    {
        AudioEnabled = !AudioEnabled;
        AudioSource[] allAs = FindObjectsOfType<AudioSource>();
        foreach (AudioSource audioSource in allAs)
        {
            if (AudioEnabled)
            {
                audioSource.UnPause();
            }
            else
            {
                audioSource.Pause();
            }
        }

        int saveValue = (AudioEnabled == true) ? 1 : 0;
        Debug.Log("AudioEnabled:" + AudioEnabled);
        PlayerPrefs.SetInt("GameAudioEnabled",saveValue);
        // Writes the setting right away so it survives a quit before Unity saves on its own.
        PlayerPrefs.Save();
        ChangeMusicPlayerState();
        UpdateUI();
    }


}
