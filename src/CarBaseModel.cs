/*
 * Shared behaviour for the player's cars: keeps the start position and rigidbody, reports speed in
 * km/h and detects a crash. A crash happens in two ways: the car touches any object that has
 * CarTrafficComponent, or it moves slower than CrushMagnitude while touching something. Either way
 * OnCarDestroyed is raised, every audio source on the car and its children is stopped, and a
 * separate crash source plays. Pressing R raises the event directly, for testing.
 */
using UnityEngine;

/*Base model class for all game cars */
public class CarBaseModel : MonoBehaviour
{
    public delegate void CarHandler();
    public event CarHandler OnCarDestroyed;

    [Header("Base Settings")]
    public int Id;
    public string Name;
    public AudioClip CrushCarClip;

    [Header("Crush Settings")]
    public int CrushMagnitude = 8;
    
    private Vector3 _startPos;
    private Transform _transform;
    private Rigidbody _rigidbody;
    private bool _isCrushed;
    private AudioSource _crushAudioSource;

    void Awake()
    {
        _startPos = transform.position;
        _transform = transform;   
        _rigidbody = GetComponent<Rigidbody>();
        InitCrushAudio();
    }

    private void InitCrushAudio()
    {
        // Created as its own object, not a child, so the crash code that stops child audio leaves
        // this source playing.
        _crushAudioSource = new GameObject(gameObject.name + " Crush car audio").AddComponent<AudioSource>();
        _crushAudioSource.playOnAwake = false;
        _crushAudioSource.loop = false;
        _crushAudioSource.clip = CrushCarClip;
    }

    public void MoveLeft()
    {
         
    }

    public void MoveMoveRight()
    {
         
    }

    public Vector3 GetStartPos()
    {
        return _startPos;
    }

    public Transform GetCashedTransform()
    {
        // Covers calls made before Awake has cached the transform.
        if (!_transform)
        {
            _transform = transform;
        }
        return _transform;
    }

    public float GetSpeed()
    {
        // Velocity is in metres per second and 3.6 converts it to km/h; for example, 10 m/s reads
        // as 36.
        return _rigidbody.velocity.magnitude * 3.6f;
        
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.R))
        {
            CallCarDestroyed();
        
            Debug.Log("CALL TEST DESTROY CAR");
        }
    }

    void OnCollisionEnter(Collision collisionInfo)
    {
        CarTrafficComponent carTc = collisionInfo.transform.GetComponent<CarTrafficComponent>();
        if (carTc!=null && !_isCrushed)
        {
            CallCarDestroyed();
            _isCrushed = true;

            AudioSource[] sources = gameObject.GetComponentsInChildren<AudioSource>();
            foreach (AudioSource source in sources)
            {
                source.Stop();
            }
            _crushAudioSource.Play();
             
            Debug.Log("Crush",this);
        }
    }

    void OnCollisionStay(Collision collisionInfo)
    {
        Debug.Log("velocity.magnitude:" + _rigidbody.velocity.magnitude);
        // Compares raw m/s, so the default 8 means under 28.8 km/h while in contact; _isCrushed
        // limits this path to one crash.
        if (_rigidbody.velocity.magnitude < CrushMagnitude && !_isCrushed)
        {
            CallCarDestroyed();
            _isCrushed = true;

            AudioSource[] sources = gameObject.GetComponentsInChildren<AudioSource>();
            foreach (AudioSource source in sources)
            {
                source.Stop();
            }
            _crushAudioSource.Play();

            Debug.Log("Crush", this);
        }

    }

    public void CallCarDestroyed()
    {
        // Skipped when nothing has subscribed, which avoids calling a null delegate.
        if (OnCarDestroyed!=null)
        {
            OnCarDestroyed();
        }
    }
}
