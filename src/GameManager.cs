/*
 * Scene-wide coordinator, reached through the static Instance set in Awake. Awake applies the
 * saved sound setting through the main camera's AudioListener, restores time scale and starts the
 * police cooldown. Start then activates only the car whose Id matches the saved selection and
 * raises OnPlayerCarLoaded, so listeners must subscribe in their Awake. Update runs the police
 * cooldown down to zero, and callers use CanSpawnPolice and ResetSpawnPoliceTimer to consume it.
 * PauseAudio records and pauses every playing non-music source, and PlayPausedAudio resumes those
 * it paused, so it must come after PauseAudio.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public delegate void LoadCarHandler(CarInfo carInfo);
    public static event LoadCarHandler OnPlayerCarLoaded;
    
    public static GameManager Instance;
    
    private static AudioSource[] _allAs;

    public CarInfo[] GameCars;
    public CarInfo SelectedCar;

    private float _policeSpawnCooldown;
    [Header("Police Settings")]
    public float PoliceSpawnDelay = 30f;

    public static bool AudioEnabled
    {
        get
        {
            // A missing key reads as 0, so sound starts off until the switch saves 1.
            int audioEnabled = PlayerPrefs.GetInt("GameAudioEnabled");
            return (audioEnabled == 1);
        }
    }

    // Use this for initialization
    void Awake()
    {
        Instance = this;

        if (AudioEnabled)
        {
            EnableAllAudio();
            Debug.Log("Enabled");
        }
        else
        {
            DisableAllAudio();
            
        }
        // Time scale persists across scene loads, so a previous pause would otherwise carry into
        // this scene.
        Time.timeScale = 1f;

        _policeSpawnCooldown = PoliceSpawnDelay;

    }

    // Use this for initialization
    void Start()
    {
        LoadSelectedCar();
    }

    void Update()
    {
        _policeSpawnCooldown -= Time.deltaTime;

        if (_policeSpawnCooldown <= 0f)
        {
            // Clamped at zero so the value stays at the ready state instead of growing more
            // negative.
            _policeSpawnCooldown = 0;
        }
    }

    private void LoadSelectedCar()
    {
        // A missing key gives 0; if no car has the saved Id, every car stays inactive and
        // SelectedCar keeps its previous value.
        int selectedCarId = PlayerPrefs.GetInt("SelectedCarId");
        foreach (CarInfo gameCar in GameCars)
        {
            if (gameCar.Id == selectedCarId)
            {
                gameCar.gameObject.SetActive(true);
                SelectedCar = gameCar;

                if (OnPlayerCarLoaded != null)
                {
                    OnPlayerCarLoaded(gameCar);
                }
            }
            else
            {
                gameCar.gameObject.SetActive(false);
            }
        }
    }

    public bool CanSpawnPolice()
    {
        return _policeSpawnCooldown <= 0;
    }

    public void ResetSpawnPoliceTimer()
    {
        _policeSpawnCooldown = PoliceSpawnDelay;
    }

    public static void PauseAudio()
    {
        // The list is kept statically so PlayPausedAudio can reach the same sources later.
        _allAs = FindObjectsOfType<AudioSource>();

        for (int i = 0; i < _allAs.Length; i++)
        {
            BackgroundMusicAudioSource bt = _allAs[i].GetComponent<BackgroundMusicAudioSource>();
            if (_allAs[i].isPlaying==true && bt==null)
                _allAs[i].Pause();
        }
    }

    public static void PlayPausedAudio()
    {
        for (int i = 0; i < _allAs.Length; i++)
        {
            BackgroundMusicAudioSource bt = _allAs[i].GetComponent<BackgroundMusicAudioSource>();

            // UnPause resumes only the sources that PauseAudio paused.
            if (bt==null)
                _allAs[i].UnPause();
        }
    }

    public static void DisableAllAudio()
    {
        // Muting works by disabling the listener, so sources keep playing without being heard; the
        // main camera must carry an AudioListener.
        Camera.main.GetComponent<AudioListener>().enabled = false;
    }

    public static void EnableAllAudio()
    {
        Camera.main.GetComponent<AudioListener>().enabled = true;

    }

}
