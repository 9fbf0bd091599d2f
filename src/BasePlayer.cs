/*
 * Field player body. It moves to the friend or enemy layer from isFriend, holds ball-trigger
 * children that can be switched on and off, and drives animation. Each LateUpdate chooses run,
 * jump or stand from ground contact and velocity. A one-off reaction (ball stop, celebration,
 * disappointment) sets disableAni and freezes that choice. _running stops the looping run clip
 * from restarting every frame; the stand, alert, jump and getup calls clear it.
 */
using UnityEngine;
using System.Collections;

public class BasePlayer : APlayer {
	Transform _myTrans;
	public BallTrigger[] triggers;

	GameObject _triggersObj;
	Rigidbody _playerRig;

	public bool keepAlert;
	bool _running;
	Coroutine _cor;

	Coroutine checkRunAniEndCor;
	bool _playingRunninAni;

	public int standDex = 1;

	protected override void Awake ()
	{
		base.Awake ();
		_triggersObj = transform.Find ("triggers").gameObject;
		triggers = _triggersObj.GetComponentsInChildren<BallTrigger> ();
		_myTrans = transform;
	}
	
	public override bool isFriend {
		get {
			return _isFriend;
		}
		set {
			_isFriend = value;
			// Setting the side also moves the GameObject onto the matching named layer.
			gameObject.layer = value?LayerMask.NameToLayer("friend"):LayerMask.NameToLayer("enemey");
		}
	}

	protected override void Start () {
		base.Start ();
		
		GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationX;
		// The int overload of Random.Range excludes the max, so standDex is 1 to 4, picking one of
		// stand1 to stand4.
		standDex = Random.Range(1,5);
		_playerRig = GetComponent<Rigidbody> ();
	}

	public void toogleBallTriggers(bool value){
		_triggersObj.gameObject.SetActive (value);
	}

	Vector3 _lastPos = new Vector3();
	
	void LateUpdate(){
		if (!disableAni) {
			var vel = _playerRig.velocity;
			_lastPos = _myTrans.position;
			
			if (ground && vel.magnitude > 1.2f) {
				run ();
			}else if(!ground){
				// In the air, jump plays only while rising faster than 1; falling keeps the
				// current clip.
				if(vel.y >1){
					jump();
				}
			} else {
				stand ();
			}
		}else{
			_running = false;
		}
	}
	
	public virtual void run(){
		// Already running: returns, so LateUpdate calling run every frame doesn't restart the
		// looping clip.
		if (_running) {
			return;
		}
		
		_running = true;
		if(!_playingRunninAni){
			_ani.playAni ("run", true);
		}
		if(checkRunAniEndCor != null){
			StopCoroutine(checkRunAniEndCor);
		}
		
		checkRunAniEndCor = StartCoroutine (checkRunAniEnd ());
	}
	
	IEnumerator checkRunAniEnd(){
		yield return new WaitForSeconds(0.15f);
		_playingRunninAni = false;
	}
	
	/// <summary>
	/// Shares the _running guard with run. It does nothing while running and, once played, blocks
	/// run until a stand-type call clears the flag.
	/// </summary>
	public void goalRun(){
		if (_running) {
			return;
		}
		_ani.playAni ("goal", true);
		_running = true;
	}
	
	public virtual void stand(){
		// With keepAlert set, the alert pose replaces the random idle.
		if (keepAlert) {
			alert();
		}else {
			_ani.playAni ("stand"+standDex, false);
		}
		_running = false;
	}
	
	public virtual void alert(){
		_ani.playAni ("alert", false);
		_running = false;
	}
	
	public void getup(){
		_ani.playAni ("getup", false);
		_running = false;
	}
	
	public virtual void jump(){
		_ani.playAni ("jump", false);
		
		_running = false;
	}
	
	public void stopBall(TouchPoint p,Quaternion q){
		// Returns before setting disableAni if no animation component was found.
		if (_ani == null) {
			return;
		}
		// Plays the clip for the height where the ball meets the body. For HIGH and TOP the player
		// is also turned to q. Any other value plays nothing but still sets disableAni.
		if (p == TouchPoint.LOW) {
			_ani.playAni ("stopBall_low");
		} else if (p == TouchPoint.MIDDLE) {
			_ani.playAni ("stopBall_middle");
		} else if (p == TouchPoint.HIGH) {
			_ani.playAni ("stopBall_tall");
			transform.rotation = q;
		} else if (p == TouchPoint.TOP) {
			_ani.playAni ("stopBall_top");
			transform.rotation = q;
		}
		disableAni = true;
	}

	public void sad(){
		canRotate = false;		
		_ani.playAni ("sad",false);
		disableAni = true;
	}

	public void slide(){
		canRotate = false;		
		_ani.playAni ("kneeSlide",false);
		disableAni = true;
	}

	public void disapoint(){
		// If a reaction has already taken over, it returns, so the first reaction wins.
		if (disableAni) {
			return;
		}
		canRotate = false;		
		if (Random.Range (1f, 0f) >= 0.25f) {
			// The upper bound is excluded, so enemies play disapoint1 to 6 and friends disapoint1
			// to 4.
			var v = Random.Range (1, 7);
			if (isFriend) {
				v = Random.Range (1, 5);
			}
			_ani.playAni ("disapoint" + v, false);
		} else {
			stand ();
		}
		disableAni = true;
	}

	/// <summary>
	/// Unlike the other reactions, leaves canRotate unchanged.
	/// </summary>
	public void walk(){
		_ani.playAni ("walk",true);
		disableAni = true;
	}
	
	public void happy(){
		canRotate = false;
		_ani.playAni ("happy",true);
		disableAni = true;
	}

	public void selfGoal(){
		canRotate = false;
		_ani.playAni ("selfgoal");
		disableAni = true;
	}

	public void noGoal(){
		canRotate = false;
		_ani.playAni ("nogoal");
		disableAni = true;
	}
}
