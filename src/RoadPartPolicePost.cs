/*
 * Penalizes the selected player car for passing a police post too fast, and announces post
 * activity through static events shared by every post. When the selected car enters, its speed is
 * compared with MinCopsReactCarSpeed, RemoveGameScores is taken from the on-screen score if it is
 * faster, and the trigger event is then always raised.
 */
using UnityEngine;

public class RoadPartPolicePost : MonoBehaviour
{
    [Header("Cops Settings")]
    public float MinCopsReactCarSpeed = 90.0f;
    public int RemoveGameScores = 1000;

    public delegate void RoadHandler(RoadPartPolicePost post);
    /// <summary>
    /// Static, so one subscriber hears every post; the post itself is passed so subscribers can
    /// tell posts apart.
    /// </summary>
    public static event RoadHandler PoliceActivated;
    public static event RoadHandler PolicePlayerTriggerred;
    public static event RoadHandler PolicePlayerRemoveScores;

    private UITextGameScoreComponent _gameScore;

    void Awake()
    {

    }

    void Start()
    {

    }

    void OnDestroy()
    {

    }

    void OnTriggerEnter(Collider collision)
    {
        CarInfo enteredCarInfo = collision.GetComponent<CarInfo>();
        if (enteredCarInfo == null)
        {
            return;
        }

        if(!enteredCarInfo.Equals(GameManager.Instance.SelectedCar))
        {
            return;
        }
        
        // Found on the first qualifying entry and kept for later passes.
        if(_gameScore == null)
        {
            _gameScore = FindObjectOfType<UITextGameScoreComponent>();
        }

        Debug.LogWarning("Player");
        // With limit 90, a speed of 95 costs 1000 points and raises the remove-scores event before
        // the trigger event; exactly 90 costs nothing.
        if(ExceedTheSpeedLimit(enteredCarInfo))
        {   
            _gameScore.RemoveScores(RemoveGameScores);
            SendPolicePlayerRemoveScoresEvent();
        }
        
        SendPoliceTriggeredEvent();
    }

    public void Activate()
    {
        gameObject.SetActive(true);
        SendPoliceActivatedEvent();
    }

    /// <summary>
    /// Unlike Activate, hiding the post raises no event.
    /// </summary>
    public void Deactivate()
    {

        gameObject.SetActive(false);
    }

    public void SendPoliceActivatedEvent()
    {
        if (PoliceActivated != null)
        {
            PoliceActivated(this);
        }
    }    

    public void SendPoliceTriggeredEvent()
    {
        if(PolicePlayerTriggerred != null)
        {
            PolicePlayerTriggerred(this);
        }
    }

    public void SendPolicePlayerRemoveScoresEvent()
    {
        if(PolicePlayerRemoveScores != null)
        {
            PolicePlayerRemoveScores(this);
        }
    }

    public bool ExceedTheSpeedLimit(CarInfo car)
    {
        Debug.Log("car.GetSpeed():" + car.GetSpeed() + " MinCopsReactCarSpeed:" + MinCopsReactCarSpeed);
        return car.GetSpeed() > MinCopsReactCarSpeed;
    }
}
