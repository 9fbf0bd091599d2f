/*
 * Pushes the ball with the level's wind each physics step, outside replays and only when the wind
 * is non-zero. The force is wind velocity times 0.038, scaled by the ball's z position between 1
 * and 2.
 */
using UnityEngine;

public class WindAffectBall : MonoBehaviour {

	public GameObject ball;
	Vector3 windVel;
	Rigidbody ballRig;
	Transform _ballTrans;
	Ball _b;
	void Start () 
	{
		if(GameSession.isReplay){
			enabled = false;
			return;
		}
		
		windVel = LevelManager.instance.getDataByLevel (GameSession.level).windVel;
		ballRig = ball.GetComponent<Rigidbody> ();
		_b = ball.GetComponent<Ball> ();
		_ballTrans = ball.transform;

		gameObject.SetActive (windVel.sqrMagnitude>0);

	}

	void FixedUpdate () {
		var windForce = windVel * 0.038f;

		// For example, z 1.5 gives half force; at z 1 or below there is none, and at 2 or beyond
		// full force.
		var diffPercent = (_ballTrans.position.z - 1f) / 1;
		if(diffPercent>1){
			diffPercent=1;
		}else if(diffPercent<0){
			diffPercent = 0;
		}

		var finaleV = windForce * diffPercent;
		if(finaleV.sqrMagnitude>0){
			ballRig.AddForce (finaleV);
		}
	}
}
