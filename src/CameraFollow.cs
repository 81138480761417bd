/*
 * Moves the camera each frame to the player car's position plus a fixed offset. The target comes
 * from GameManager's car-loaded event, so the subscription in Awake has to happen before
 * GameManager's Start raises it.
 */
using UnityEngine;

/*Simple camera follow to follow the car */
public class CameraFollow : MonoBehaviour {

    [SerializeField]
    private Transform Target;
    [SerializeField]
    private Vector3 FollowOffset;

    private Vector3 _velocity = Vector3.zero;



	// Use this for initialization
	void Awake () {
        GameManager.OnPlayerCarLoaded += GameManagerOnPlayerCarLoaded;
	}

    void GameManagerOnPlayerCarLoaded(CarInfo carInfo)
    {
        Target = carInfo.transform;
    }

	// Update is called once per frame
	void Update () {
        // With a smooth time of zero, the camera lands on the target position each frame instead
        // of easing toward it.
        transform.position = Vector3.SmoothDamp(transform.position, Target.position+FollowOffset,ref _velocity,0.0f);
	}

    void OnDestroy()
    {
        // The event is static, so without this it would keep calling into a destroyed camera.
        GameManager.OnPlayerCarLoaded -= GameManagerOnPlayerCarLoaded;
    }
}
