/*
 * On start, collects every child MeshFilter's shared mesh and its local-to-world matrix into a
 * CombineInstance array.
 */
using UnityEngine;

public class CombineMesh : MonoBehaviour {

	// Use this for initialization
	void Start () {
	    MeshFilter[] meshFilters = gameObject.GetComponentsInChildren<MeshFilter>();
	    CombineInstance[] combine = new CombineInstance[meshFilters.Length];
	    
	    for (int i = 0; i < meshFilters.Length; i++)
	    {
	        combine[i].mesh = meshFilters[i].sharedMesh;
	        combine[i].transform = meshFilters[i].transform.localToWorldMatrix;
	    }
	}
}
