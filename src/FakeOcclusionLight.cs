/*
 * Enables this object's Light only while the loaded player car is within closeDistance. The target
 * is the transform of the CarInfo passed by GameManager's player-car event.
 */
using UnityEngine;


public class FakeOcclusionLight : MonoBehaviour
{
    private Transform other;
    public float closeDistance = 45;

    private Light rend;

    void Awake()
    {
        rend = gameObject.GetComponent<Light>();

        GameManager.OnPlayerCarLoaded += GameManagerOnPlayerCarLoaded;
    }

    void GameManagerOnPlayerCarLoaded(CarInfo carInfo)
    {
        other = carInfo.transform;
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
        // Before the car loads, other is null and the light keeps whatever enabled state it
        // started with.
        if (other)
        {
            var dirShadowPp = (other.position - transform.position);
            var sqrDistancePp = dirShadowPp.sqrMagnitude;

            // Uses the same squared test as the decal version: with closeDistance 45, the
            // threshold is 2025.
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
        // Removes the static event subscription so that it does not outlive this component.
        GameManager.OnPlayerCarLoaded -= GameManagerOnPlayerCarLoaded;
    }
}
