/*
 * Traffic car that follows a waypoint circuit and recycles itself once the player has passed it.
 * Each time it is enabled, it starts a watcher coroutine and can give the body a random texture.
 * The watcher counts down two seconds while the player's z is beyond the car's and resets the
 * count whenever the car is ahead again. At zero it hides both circuit objects, clears velocity
 * and rotation, and deactivates the car, which also ends the coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Utility;

public class CarTrafficComponent : MonoBehaviour
{
    public bool CanRandomizeMat;
    public Renderer TargetRenderer;
    public Texture2D[] CarTextures;

    private WaypointProgressTracker _waypointProgressTracker;
    private WaypointCircuit _waypointCircuit;
    private GameObject _player;

    // Use this for initialization
    void Awake()
    {
        _waypointProgressTracker = GetComponent<WaypointProgressTracker>();
        // An object tagged Player must exist when this Awake runs, because the watcher reads its
        // position every frame.
        _player = GameObject.FindGameObjectWithTag("Player");
    }

    public void SetWayPoints(WaypointCircuit trCarWp)
    {
        _waypointCircuit = trCarWp;
        _waypointProgressTracker.SetCircuit(_waypointCircuit);
    }

    void OnEnable()
    {
        StartCoroutine(WaitAndHide());

        if (CanRandomizeMat)
        {
            // The integer Random.Range excludes the upper bound, so every index from 0 to Length -
            // 1 can be picked.
            Texture2D bodyTexture = CarTextures[Random.Range(0, CarTextures.Length)];
            TargetRenderer.material.SetTexture("_MainTex",bodyTexture);
        }
    }

    IEnumerator WaitAndHide()
    {
        float deactivateTime = 2f;
        while (true)
        {
            if (_player.transform.position.z > transform.position.z)
            {
                // For example, the player must stay past the car for about 2 seconds of
                // accumulated frame time before it is hidden.
                deactivateTime -= Time.deltaTime;
                if (deactivateTime <= 0f)
                {
                    _waypointProgressTracker.GetCircuit().gameObject.SetActive(false);
                    _waypointCircuit.gameObject.SetActive(false);
                    gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
                    transform.eulerAngles = Vector3.zero;
                    gameObject.SetActive(false);
                }
            }
            else
            {
                if (deactivateTime<2f)
                {
                    // Moving ahead of the player again restarts the full delay, not just pausing
                    // it.
                    deactivateTime = 2f;
                }
            }
            yield return null;
        }

    }
}
