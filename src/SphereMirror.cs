/*
 * Mirrors the mesh's texture horizontally once at start by replacing each u coordinate with 1 - u.
 */
using UnityEngine;

public class SphereMirror : MonoBehaviour {
	// Use this for initialization
	void Start () {
        Vector2[] uv = GetComponent<MeshFilter>().mesh.uv;
        for (int i = 0; i < uv.Length; i++)
        {
            uv[i] = new Vector2(1 - uv[i].x, uv[i].y);
        }
        // Writing to the local array changes nothing until it is assigned back to the mesh.
        GetComponent<MeshFilter>().mesh.uv = uv;
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
