using UnityEngine;

public class TestAngleVel : MonoBehaviour {

    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Spins about the object's own x axis at 1 rad/s, set again every frame.
        GetComponent<Rigidbody>().angularVelocity = transform.rotation * new Vector3(1, 0, 0);
	}
}
