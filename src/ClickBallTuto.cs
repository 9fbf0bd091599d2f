/*
 * Shows a tutorial marker at the ball 0.2 s after start when the level has a tutorial value. The
 * first mouse press destroys it, and levels with tutorial 0 destroy it at once.
 */
using UnityEngine;

public class ClickBallTuto : MonoBehaviour {
	public GameObject ball;

	void Start () {
		if (LevelManager.instance.getDataByLevel (GameSession.level).tuto == 0) {
			Destroy(gameObject);
			return;
		}
		Invoke ("startTuto", 0.2f);
		transform.Find ("sprite").gameObject.SetActive (false);
	}
	
	void startTuto() {
		transform.Find ("sprite").gameObject.SetActive (true);
		transform.Find ("sprite").gameObject.transform.position = ball.transform.position + getOffset ();
	}

	void Update () {
		if (Input.GetMouseButtonDown (0)) {
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Tutorial 2 shifts the marker 0.7 right and 3 shifts it 0.65 down; 1 and any other value add
	/// no offset.
	/// </summary>
	private Vector3 getOffset() {
		int tuto = LevelManager.instance.getDataByLevel (GameSession.level).tuto;

		if (tuto == 1) {
			return new Vector3 (0f, 0f, 0f);
		} else if (tuto == 2) {
			return new Vector3 (0.7f, 0f, 0f);
		} else if (tuto == 3) {
			return new Vector3 (0f, -0.65f, 0f);
		} else {
			return Vector3.zero;
		}
	}
}
