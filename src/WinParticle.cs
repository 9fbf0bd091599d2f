/*
 * Places the effect at y equal to effectCam's orthographic size plus 0.1, with its particle child
 * hidden. It turns the particles on the first time the session reports a goal, and stays idle in
 * academy mode and replays.
 */
using UnityEngine;

public class WinParticle : MonoBehaviour {
	
	void Start () {
		transform.position = new Vector3 (0,effectCam.orthographicSize + 0.1f,1f);
		transform.Find ("particle").gameObject.SetActive (false);

		if(GameSession.mode == GameMode.ACADEMY){
			enabled = false;
		}

		if (GameSession.isReplay) {
			enabled = false;
		}
		
	}
	public Camera effectCam;
	bool _isGoal;
	void Update () {
		if (!_isGoal && GameSession.instance.isGoal) {
			transform.Find ("particle").gameObject.SetActive (true);
			_isGoal = true;
		}
	}
}
