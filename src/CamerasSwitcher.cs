/*
 * Cycles through a serialized set of camera objects: each left click or tap that is not over a UI
 * element activates the next one and deactivates the rest.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CamerasSwitcher : MonoBehaviour
{

	[SerializeField]
	private GameObject[] Cameras;

	private int _sIndex;


	private void Start ()
	{

	}
	

	private void Update ()
	{
		if (Input.GetMouseButtonDown(0))
		{
			// Touch input passes the first finger's id to the UI hit test, and mouse input passes
			// -1, so a press over a UI element doesn't switch cameras.
			if (!EventSystem.current.IsPointerOverGameObject(Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1))
			{
				SwitchCameras();
			}

		}
	}

	private void SwitchCameras()
	{
		// The index starts at 0, so the first click activates element 1. With 3 cameras the order
		// is 1, 2, 0, 1.
		_sIndex++;

		if (_sIndex>=Cameras.Length)
		{
			_sIndex = 0;
		}

		for (var i = 0; i < Cameras.Length; i++)
		{
			if (i==_sIndex)
			{
				Cameras[i].SetActive(true);
			}
			else
			{
				Cameras[i].SetActive(false);
			}

		}

	}

}
