/*
 * Goalkeeper body. Start marks it as not a friend, locks X and Z rotation and plays the stand
 * animation. While touching ground it damps motion once it is tipped nearly flat. LateUpdate
 * switches between run and stand from speed, holding off run for a few frames after standing
 * starts.
 */
using UnityEngine;

public class BaseKeeper : APlayer {
	Rigidbody _playerRig;
	protected override void Start () {
		base.Start ();
		_isFriend = false;
		_playerRig = GetComponent<Rigidbody> ();
		GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationX;
		
		stand ();
	}

	int _standFrame;
	public void stand(){
		_ani.playAni ("stand",false,null);
		_standFrame ++;
	}
	
	public void run(){
		_ani.playAni ("run",true,null);
		_standFrame = 0;
	}
	
	public void layDown(){
		_ani.playAni ("laydown");
	}

	protected override void OnCollisionEnter (Collision collision) {
		base.OnCollisionEnter (collision);

		foreach (var item in collision.contacts) {
			if(item.otherCollider.gameObject.layer == groundLayer){
				dontBounceKeeper();
				break;
			}
		}
	}

	void OnCollisionStay(Collision collisionInfo) {
		foreach (var item in collisionInfo.contacts) {
			if(item.otherCollider.gameObject.layer == groundLayer){
				dontBounceKeeper();
				break;
			}
		}
	}

	void dontBounceKeeper(){
		// The angle from world up to the keeper's up runs from 0 to 180. At 88 or more the keeper
		// is lying on its side, so each ground contact halves velocity and cuts angular velocity
		// by 10%.
		float angle = Vector3.Angle(Vector3.up, transform.up);
		if (Mathf.Abs(angle) >= 88){
			_playerRig.angularVelocity *= 0.9f;
			_playerRig.velocity *= 0.5f;
		}
	}

	void LateUpdate(){
		if (!disableAni) {
			var vel = _playerRig.velocity;
			// _standFrame counts consecutive stand calls. While it is 1 to 5, speed above 1.2
			// still plays stand, so the keeper doesn't flip straight back to run; run resets it to
			// 0.
			var notework = _standFrame > 0 && _standFrame <= 5;
			if (ground && vel.magnitude > 1.2f && !notework) {
				run ();
			} else if (ground) {
				stand ();
			}
		}else{
			_standFrame = 0;
		}
	}
}
