/*
 * Moves the player to the "onlyCollideGround" layer, then divides horizontal speed by 1.1 each
 * frame until it is nearly still, calls happy() once and disables itself.
 */
using UnityEngine;

public class FriendPlayerHappyAI : BaseAI {

	

	private void Start () {
		gameObject.layer = LayerMask.NameToLayer("onlyCollideGround");
	}

	private void Update () {
		Vector3 vel = GetComponent<Rigidbody> ().velocity;
		if (vel.sqrMagnitude <= 0.1f) {
			GetComponent<BasePlayer> ().happy ();
			enabled=false;
		} else {
			vel.x /= 1.1f;
			vel.z /= 1.1f;
			GetComponent<Rigidbody>().velocity = vel;
		}
	}
}
