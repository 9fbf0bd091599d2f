/*
 * Start and Update are empty, so it has no effect at runtime.
 */
using UnityEngine;

public class CheckIsDone : MonoBehaviour {
	private GameObject ball;

	void Start () {
	}

	void Update ()
	{
	}


}
