/*
 * Forwards every trigger entry on this object to the RoadPart found once on the hierarchy's root
 * object.
 */
using UnityEngine;

public class RoadPartTrigger : MonoBehaviour
{

    private RoadPart _roadParent;

	// Use this for initialization
	void Awake ()
	{
	    _roadParent = transform.root.GetComponent<RoadPart>();
	}

    // Use this for initialization
    void Start()
    {
         
    }

    void OnTriggerEnter(Collider collision)
    {
        _roadParent.OnTriggerCollider(collision);
    }
}
