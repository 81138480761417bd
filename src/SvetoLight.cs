/*
 * While the object is enabled, alternates two halo objects every BlickDelay seconds of real time,
 * so the blinking continues when Time.timeScale is zero.
 */
using System.Collections;
using UnityEngine;

public class SvetoLight : MonoBehaviour
{

    [SerializeField]
    private GameObject[] Halos;

    [SerializeField]
    private float BlickDelay = 0.2f;

    private void OnEnable()
    {
        // Needs at least two entries in Halos. Starting with only the first one on keeps the two
        // out of phase.
        Halos[0].SetActive(true);
        Halos[1].SetActive(false);


        StartCoroutine(Blick());
    }

    private void OnDisable()
    {
        // Stops the blink coroutine, so re-enabling the object starts a fresh one from the initial
        // state.
        StopAllCoroutines();
    }

    IEnumerator Blick()
    {
        while (gameObject.activeInHierarchy)
        {
            yield return new WaitForSecondsRealtime(BlickDelay);
            Halos[0].SetActive(!Halos[0].activeInHierarchy);
            Halos[1].SetActive(!Halos[1].activeInHierarchy);
        }
    }

    void Svet()
    {
        // Disabling the object ends the blinking through OnDisable.
        gameObject.SetActive(false);
    }

}
