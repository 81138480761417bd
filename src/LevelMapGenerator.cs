/*
 * Builds the road by chaining pooled road pieces end to end along z. Init creates the parent
 * object and seeds the list with the starting piece, and Start then adds two more pieces. Each new
 * piece is taken from the pool by the name of a randomly chosen prefab and placed one collider
 * length past the current last piece. When the player triggers a piece, traffic is spawned on the
 * piece two places ahead. RemoveGeneratedPart drops a piece from the list so later placement skips
 * it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class LevelMapGenerator : MonoBehaviour
{
    public static LevelMapGenerator Instance;

    [SerializeField]
    private RoadPart StartedRoadPart;
    [SerializeField]
    private RoadPart[] RoadParts;

    [SerializeField]
    private List<RoadPart> GeneratedRoadParts = new List<RoadPart>();

    private RoadPart _lastRp;
    private Transform _roadPartsParent;
    private RoadPart _lastPlayerTrigPart;

    void Awake()
    {
        Instance = this;
    }

	// Use this for initialization
	void Start ()
	{
	    Init();

        GenerateRoadParts(2,false);
	}

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.T))
        {
             
        }
    }

    public void Init()
    {
        _roadPartsParent = new GameObject("RoadPartsParent").transform;
        _lastRp = StartedRoadPart;
        GeneratedRoadParts.Add(StartedRoadPart);
    }

    public void GenerateRoadParts(int ammount,bool canSpawnCars)
    {
        StartCoroutine(GeneratePartsCoroutine(ammount, canSpawnCars));   
    }

    private IEnumerator GeneratePartsCoroutine(int ammount,bool canSpawnCars,float delay=0)
    {
        for (int i = 0; i < ammount; i++)
        {
            // Always chains from the newest piece in the list, so pieces added in earlier loops
            // extend the same line.
            _lastRp = GeneratedRoadParts[GeneratedRoadParts.Count - 1];

            RoadPart rp = PoolManager.Instance.GetFreePoolItem(RoadParts[(Random.Range(0, RoadParts.Length))].name).GetComponent<RoadPart>();
             
            if (rp!=null)
            {
                Collider coll = _lastRp.GetCollider();
                GeneratedRoadParts.Add(rp);
                // For example, if the last piece sits at z 100 and its collider is 50 long, the
                // new piece goes to z 150.
                rp.transform.position = _lastRp.GetTransform().position + new Vector3(0f, 0f, coll.bounds.size.z);
                rp.Activate();
            }
            // Even with the default delay of zero, this waits a frame, so pieces appear one per
            // frame.
            yield return new WaitForSeconds(delay);
        }
    }

    public void GenerateCars()
    {
         
    }

    public void SetLastPlayerTrigPart(RoadPart rp)
    {
        _lastPlayerTrigPart = rp;
        // If rp is not in the list, id is -1 and the piece at index 1 receives the traffic.
        int id= GeneratedRoadParts.FindLastIndex(x => x.Equals(rp));
        if (GeneratedRoadParts.Count > id+2)
        {
            // The integer Random.Range(1,2) excludes 2, so this always requests one car.
            GeneratedRoadParts[id + 2].SpawnTrafficCars(Random.Range(1,2));
        }
    }

    public void RemoveGeneratedPart(RoadPart part)
    {
        GeneratedRoadParts.Remove(part);
    }
}
