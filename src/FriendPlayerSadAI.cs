/*
 * Slows a friendly player to a stop, then plays one reaction and disables itself.
 */
using UnityEngine;

public class FriendPlayerSadAI : BaseAI {

	void Update () {
		Rigidbody rd = GetComponent<Rigidbody>();
		Vector3 v = rd.velocity;
		// The decay is per frame, and y is left untouched.
		v.x *= 0.98f;
		v.z *= 0.98f;
		rd.velocity = v;
		
		if(GetComponent<BasePlayer>().ground)
			if(rd.velocity.sqrMagnitude < 0.1f)
			{
				sad ();
				enabled = false;
			}

	}
	
	void sad()
	{
		if(GameSession.instance.lastHitBallPlayer == gameObject)
		{
			GetComponent<BasePlayer>().noGoal();
		}
		else
		{
			GetComponent<BasePlayer>().disapoint();	
		}
	}
}
