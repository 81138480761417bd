/*
 * Toggles this object's Projector by its distance to the Player-tagged object, using the same
 * squared-distance test as the decal and light versions. The target is found once, in Start.
 */
using UnityEngine;

public class FakeOcclusionShadow : MonoBehaviour
{
    private Transform other;
    public float closeDistance = 45;
    private Projector rend;


    void Start()
    {
        rend = gameObject.GetComponent<Projector>();
        // The target is fixed here. A Player object that appears later is never looked up again.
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

            // With closeDistance 45, the projector turns on when the squared distance is below
            // 2025.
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
}
