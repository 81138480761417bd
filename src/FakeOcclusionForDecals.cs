/*
 * Hides this object's MeshRenderer while the Player-tagged object is farther than closeDistance
 * and shows it while it is nearer. The target is looked up only after GameManager reports that the
 * player car has loaded. Until then Update does nothing and the renderer keeps its initial state.
 */
using UnityEngine;


public class FakeOcclusionForDecals : MonoBehaviour
{
    private Transform other;
    public float closeDistance = 45;

    private MeshRenderer rend;

    void Awake()
    {
        GameManager.OnPlayerCarLoaded += GameManagerOnPlayerCarLoaded;
        rend = gameObject.GetComponent<MeshRenderer>();
    }

    void GameManagerOnPlayerCarLoaded(CarInfo carInfo)
    {
        // The lookup goes by tag rather than through the CarInfo argument.
        other = GameObject.FindGameObjectWithTag("Player").transform;
    }

    void Visible()
    {
        if (!rend.enabled)
        {
            rend.enabled = true;
        }

    }

    void Invisible()
    {
        if (rend.enabled)
        {
            rend.enabled = false;
        }

    }

    void Update()
    {
        if (other)
        {
            var dirShadowPp = (other.position - transform.position);
            var sqrDistancePp = dirShadowPp.sqrMagnitude;

            // Compares squared distances to avoid a square root. With closeDistance 45, the
            // renderer shows below 2025 squared units.
            if (sqrDistancePp < closeDistance * closeDistance)
            {
                Visible();
            }
            else
            {
                Invisible();
            }
        }
    }

    void OnDestroy()
    {
        // Unsubscribes from the static event so it no longer calls into this destroyed component.
        GameManager.OnPlayerCarLoaded -= GameManagerOnPlayerCarLoaded;
    }
}
