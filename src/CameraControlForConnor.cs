/*
 * Places a corner camera along z at start, so the door sits 3 units inside the edge of its visible
 * width.
 */
using UnityEngine;

public class CameraControlForConnor : MonoBehaviour {
	public GameObject door;
	public GameObject ball;

	private Camera m_Camera;
	private float toDoorDis = 3f;

	private void Awake () {
		m_Camera = GetComponentInChildren<Camera>();
	}

	void Start () {
		SetStartPositionAndSize ();
	}

	public void SetStartPositionAndSize() {
		float width = m_Camera.orthographicSize * m_Camera.aspect * 2;
		// Example: half width 8 puts the camera at door z minus 5.
		float posZ = door.transform.position.z - (width / 2 - toDoorDis);
		transform.position = new Vector3 (transform.position.x, transform.position.y, posZ);
	}
}
