/*
 * Runs one pooled road section: activating it may switch on its police post, a car trigger asks
 * the level generator for one more section, and a per-frame check retires it once the player is
 * past. Traffic spawning rolls against SpawnCarsChance, then pairs a pooled car with a pooled
 * waypoint per spawn point. Deactivate clears the trigger flag and unregisters the section,
 * readying it for reuse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RoadPart : MonoBehaviour
{
    [SerializeField] CarTrafficComponent[] SpawnedTrafficCars = null;
    [SerializeField] Transform[] SpawnTrafficCarsPoints = null;
    /// <summary>
    /// Set by the first car trigger so one pass requests only one section; Deactivate clears it for
    /// reuse.
    /// </summary>
    [SerializeField] bool IsCollideEndPoint = false;
    [Range(0.0f, 1.0f)]
    public float SpawnCarsChance = 0.5f;
    [Space(10.0f)]
    public RoadPartPolicePost PolicePost = null;
    public Collider LenghtCollider;

    private Transform _transform = null;
    private GameObject _player = null;
    private Transform _uniqueRandSpawnPoint;

    void Awake()
    {
        _transform = transform;
    }

    void Start()
    {
        _player = GameManager.Instance.SelectedCar.gameObject;
    }
    
    public Collider GetCollider()
    {
        return LenghtCollider;
    }

    public Transform GetTransform()
    {
        if(_transform == null)
        {
            _transform = transform;
        }

        return _transform;
    }

    public void OnTriggerCollider(Collider collision)
    {
        if(IsCollideEndPoint)
        {
            return;
        }

        // Any collider with a CarController counts; the generator is told to add one section and
        // that this is the last part triggered.
        var carController = collision.GetComponent<UnityStandardAssets.Vehicles.Car.CarController>();
        if(carController != null && IsCollideEndPoint == false)
        {
            IsCollideEndPoint = true;
            LevelMapGenerator.Instance.GenerateRoadParts(1, true);
            LevelMapGenerator.Instance.SetLastPlayerTrigPart(this);
        }
    }

    void Update()
    {
        if(_player == null)
        {
            return;
        }

        // Retires the section 6 units past its far edge along z: at position z 100 with
        // half-length 25, it goes when the player passes z 131.
        if(_player.transform.position.z > (GetTransform().position.z + GetCollider().bounds.extents.z + 6.0f))
        {
            Deactivate();
        }
    }

    public void Activate()
    {
        gameObject.SetActive(true);
        if(PolicePost == null)
        {
            return;
        }
        if(GameManager.Instance.CanSpawnPolice())
        {
            PolicePost.Activate();
            GameManager.Instance.ResetSpawnPoliceTimer();
        }
    }

    public void SpawnTrafficCars(int ammount)
    {
        StartCoroutine(SpawnTrafficCarsCoroutine(ammount));
    }

    IEnumerator SpawnTrafficCarsCoroutine(int ammount)
    {
        var spawnChance = Random.value;
        // A chance of 1 always spawns; with 0.3, a roll of 0.25 spawns cars and a roll of 0.4
        // spawns none.
        if(SpawnCarsChance >= 1.0f || spawnChance <= SpawnCarsChance)
        {
            Transform[] spawnPoints = SpawnTrafficCarsPoints;
            spawnPoints.Shuffle();

            // Each car uses spawnPoints[i], so ammount must not exceed the number of spawn points
            // or the index goes out of range.
            for(int i = 0; i < ammount; i++)
            {
                GameObject trafficCar = PoolManager.Instance.GetFreePoolItem(
                    SpawnedTrafficCars[Random.Range(0, SpawnedTrafficCars.Length)].gameObject.name
                );
                GameObject trafficCarWp = PoolManager.Instance.GetFreePoolItem("Traffic Waypoints");
                // If either pool has no free item, that slot is skipped without retry.
                if(trafficCar != null && trafficCarWp != null)
                {
                    _uniqueRandSpawnPoint = spawnPoints[i];
                    trafficCar.transform.position = _uniqueRandSpawnPoint.position;
                    trafficCar.SetActive(true);
                    trafficCarWp.transform.position = _uniqueRandSpawnPoint.position + new Vector3(0.0f, 0.0f, 5.0f);
                    trafficCarWp.SetActive(true);
                    trafficCar.GetComponent<CarTrafficComponent>().SetWayPoints(trafficCarWp.GetComponent<UnityStandardAssets.Utility.WaypointCircuit>());
                }
            }

            yield return null;
        }
    }

    public void Deactivate()
    {
        IsCollideEndPoint = false;
        LevelMapGenerator.Instance.RemoveGeneratedPart(this);
        if(PolicePost != null)
        {
            PolicePost.Deactivate();
        }
        gameObject.SetActive(false);
    }
}
