/*
 * Editor-only debug aid that each frame projects the camera's viewport corners onto the ground
 * plane y = 0 and draws the outline in yellow, plus a line from the view centre to the top edge.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraZone : MonoBehaviour {
	public GameObject door;
	// Use this for initialization
	void Start () {
		// ExecuteInEditMode lets Update run in the editor; in a built player the component turns
		// itself off.
		if (!Application.isEditor)
			enabled = false;
	}
	
	void OnValide(){
		if (gameObject.GetComponent<Camera>() != null) {
			Update();		
		}
	}

	void Update () {	
		Vector3 pos = viewPortToWorldPos (new Vector3 (0.5f, 0.5f, 0));
		Vector3 pos1 = viewPortToWorldPos (new Vector3 (0, 0, 0));
		Vector3 pos2 = viewPortToWorldPos (new Vector3 (0, 1, 0));
		Vector3 pos3 = viewPortToWorldPos (new Vector3 (1, 1, 0));
		Vector3 pos4 = viewPortToWorldPos (new Vector3 (1, 0, 0));

		Vector3[] outline = {pos1, pos2, pos3, pos4, pos1};
		
		// draw segments using calculated variables
		Debug.DrawLine(outline[0], outline[1], Color.yellow);
		Debug.DrawLine(outline[1], outline[2], Color.yellow);
		Debug.DrawLine(outline[2], outline[3], Color.yellow);
		Debug.DrawLine(outline[3], outline[4], Color.yellow);

		Debug.DrawLine (viewPortToWorldPos (new Vector3 (0.5f, 0.5f, 0)), viewPortToWorldPos (new Vector3 (0.5f, 1, 0)), Color.yellow);
	}

	Vector3 viewPortToWorldPos (Vector3 viewPort)
	{
		// A viewport point becomes a ray from the camera, intersected with the plane y = 0 through
		// the origin.
		Ray ray = gameObject.GetComponent<Camera> ().ViewportPointToRay(viewPort);
		
		Plane plane = new Plane (Vector3.up, Vector3.zero);
		
		float enter = -1;
		plane.Raycast (ray, out enter);
		
		return ray.GetPoint (enter);
	}
}
