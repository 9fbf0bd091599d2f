/*
 * Adds custom flight behaviour to a physics ball while a live shot is in progress. Each physics
 * step turns the velocity around the vertical axis in proportion to spin and adds extra downward
 * speed. It adds even more drop when the ball is high, near the goal and heading beyond it, and it
 * damps and stops the ball once it rolls slowly on the ground. Collisions set GameSession flags,
 * play sounds scaled by impact speed and log replay events, while triggers set goal or lose state.
 * getDropPoint predicts where the ball will reach a given height from its current velocity and the
 * last step's acceleration.
 */
using UnityEngine;

public class Ball : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// In replay mode the component is disabled before any field is set, so Update and
		// FixedUpdate stop; the collision and trigger handlers repeat the isReplay check
		// themselves.
		if (GameSession.isReplay) {
			enabled = false;
			return;
		}
		_ballRadius = GetComponent<Collider> ().bounds.size.x/2;
        _rig = GetComponent<Rigidbody>();
		_startPos = transform.position;
        // The drop and spin multipliers are read from SKillDataUtil once here.
        dropRatio = SKillDataUtil.dropRatio;
        spinRatio = SKillDataUtil.spinRatio;
        _doorTrans = door.transform;
        groundLayer = LayerMask.NameToLayer("ground");
	}
    public GameObject door;

    private float dropRatio = 1.0f;
    private float spinRatio = 1.0f;

	/// <summary>
	/// Re-anchors the start position used by the distance checks in FixedUpdate and records the
	/// start time.
	/// </summary>
	public void reset () {
        _startPos = transform.position;
        _startTime = Time.time;
	}
	
	// Update is called once per frame
    public bool isHoled = false;
    void Update () {
        if (isHoled)
        {
            _rig.isKinematic = true;
        }
	}
	void FixedUpdate() {
        // Nothing is altered until GameSession marks the shot as taken.
        if (!GameSession.instance.shooted)
        {
            return;
        }
		
		Vector3 angularSpd = _rig.angularVelocity;
        // Beyond 30 units from the start (compared squared against 900), the spin used for curving
        // is cut to 35%.
        if ((myTrans.position-_startPos).sqrMagnitude >= 30*30)
        {
            angularSpd *= 0.35f;
        }
        
		// The velocity is rotated about world Y by angularSpd.y * 0.0835 * spinRatio degrees per
		// step; for example, an angular y of 10 with spinRatio 1 turns it 0.835 degrees each step,
		// bending the path without changing speed.
		float spinRatioBase = 0.0835f*spinRatio;
		Vector3 spinAcc = new Vector3(0,angularSpd.y*spinRatioBase,0);
		Vector3 newSpd = _rig.velocity;
		Quaternion q = Quaternion.Euler(spinAcc);
		newSpd = q*newSpd;

		//加重力
		_realGravity = 14f;
		// A fixed 0.28 is taken from the vertical speed every step.
		float gravitySpd = -0.28f;
		newSpd.y += gravitySpd;
    
		Vector3 pos = myTrans.position;
		Vector3 del = pos - _startPos;
		del.y = 0;
        // The extra dip needs forward (+z) motion and a horizontal distance from the start above
        // about 7.75 units (squared 60); the nested checks then need a height above 2.7, within 22
        // units of the goal in z and within 15 in x.
        if (newSpd.z > 0 && del.sqrMagnitude>60)
        {
            //飞行到球门线上方的时候.
            if (myTrans.position.y > 2.7f)
            {
                if (_doorTrans.position.z - pos.z < 22)
                {
                    if (Mathf.Abs(pos.x - _doorTrans.position.x) < 15)
                    {
                        float dis = -1.0f;
                        _ray.direction = _rig.velocity;
                        _ray.origin = myTrans.position;
                        // Plane.Raycast gives the distance along the velocity to the plane, which
                        // is negative when the ball points away from it, that is, when it is
                        // rising.
                        _plane.Raycast(_ray, out dis);
                        Vector3 toPos = _ray.GetPoint(dis);
                        if (toPos.z > _doorTrans.position.z || dis<0)
                        {
                            // This local shadows the field; with dropRatio 1 it is 0.625, so 0.175
                            // more is subtracted (0.455 in total this step) and _realGravity
                            // becomes 14 * 1.625 = 22.75.
                            float dropRatio = 0.625f*this.dropRatio;
                            newSpd.y += gravitySpd * dropRatio;
                            _realGravity *= (1 + dropRatio);
                        }
                    }
                }
            }
        }
		_rig.velocity = newSpd;

        // On the ground below speed 2, velocity loses 5% and spin 10% per step, and once
        // horizontal speed is under 0.3 the ball is stopped outright.
        if (grounded && newSpd.magnitude < 2.0f)
        {
            _rig.velocity *= 0.95f;
            _rig.angularVelocity *= 0.9f;
            float spd = Vector3.ProjectOnPlane(_rig.velocity, Vector3.up).magnitude;
            if (spd < 0.3f)
            {
                _rig.velocity = Vector3.zero;
            }
        }

		// Records this step's velocity change; inside FixedUpdate Time.deltaTime is the fixed
		// step, and getDropPoint divides the two to get horizontal acceleration.
		deltaVel = _rig.velocity - _lastVel;
		deltaTime = Time.deltaTime;
		_lastVel = _rig.velocity;
	}
    private Rigidbody _rig;
	private float _ballRadius;
	private Vector3 _startPos;
    private Transform _doorTrans;
	private float _startTime;
	private Transform _myTrans;
	/// <summary>
	/// Caches the transform on first access.
	/// </summary>
	Transform myTrans{
		get{
			if(_myTrans==null){
				_myTrans = transform;
			}
			return _myTrans;
		}
	}
    //重力.
    private float _realGravity;
    public float realGravity
    {
        get
        {
            return _realGravity;
        }
    }
	private Vector3 _lastVel = Vector3.zero;
	public Vector3 deltaVel = Vector3.zero;
	public float deltaTime = 1f;

	/// <summary>
	/// Plane normalizes its normal, so this is the horizontal plane y = 0 through the origin.
	/// </summary>
	private Plane _plane = new Plane(Vector3.up*3, Vector3.zero);
	private Ray _ray = new Ray();


    

    /*模拟计算球落点*/
    private BallDropPoint _dropPoint = new BallDropPoint();
    /// <summary>
    /// Solves h + v*t - 7*t^2 = 0 (doubled to -14t^2 + 2vt + 2h), where h is the height above y,
    /// assuming a fixed downward acceleration of 14. Since a &lt; 0, the larger root is the future
    /// crossing; for example, h = 2 and v = 0 give delta 224 and t = 0.535. When the height is
    /// never reached, t stays 0 and the current xz is used. The same _dropPoint object is returned
    /// and overwritten on every call.
    /// </summary>
    public BallDropPoint getDropPoint(float y)
    {
		float loss = -14f;
        float t = 0;
        float yDel = myTrans.position.y - y;
        float a = loss;
        float b = _rig.velocity.y * 2f;
        float c = yDel * 2f;
        float delta = b * b - 4 * a * c;
        if (delta < 0)
        {
            t = 0;
        }
        else if (delta == 0)
        {
            t = -b / 2 / a;
        }
        else
        {
            float t1 = (-b + Mathf.Sqrt(delta)) / 2 / a;
            float t2 = (-b - Mathf.Sqrt(delta)) / 2 / a;
            t = Mathf.Max(t1, t2);
        }

        // Horizontal position is extrapolated treating the last step's velocity change as constant
        // acceleration.
        Vector3 acc = deltaVel / deltaTime;
        acc.y = 0;
        Vector3 spd = _rig.velocity;
        spd.y = 0;

        Vector3 pos = myTrans.position;
        pos.y = y;
        pos = pos + t * spd + 0.5f * acc * t*t;

        _dropPoint.pos = pos;
        _dropPoint.reachTime = t;

        return _dropPoint;
    }

	void OnCollisionEnter(Collision collision)
    {
		if(GameSession.isReplay){return;}

		// Every contact point is handled, so a collision with several contacts can play sounds and
		// log events several times; the ground check runs independently of the tag chain below.
		foreach(ContactPoint point in collision.contacts){
			
			if(point.otherCollider.gameObject.layer==groundLayer){
				grounded = true;
				//落地.
				float groundRate = Mathf.Clamp(Mathf.Abs(collision.relativeVelocity.y) / 40.0f, 0, 0.8f);
				SoundManager.playSound(SoundManager.instance.groundHitBallSound, 0, groundRate, 1);
				//replay
				if(ReplayManager.instance!=null){
					// Replay events are tied to the index of the last recorded frame.
					ReplayEventData d = new ReplayEventData(ReplayEventType.ballSound,ReplayManager.data.frames.Count-1,"groundHitBallSound",groundRate);
					ReplayManager.instance.addEvent(d);
				}
			}
			

            // Impact volume is relative speed / 20, clamped to 0.1..1; for example, 10 gives 0.5.
            float sRate = Mathf.Clamp(collision.relativeVelocity.magnitude / 20.0f, 0.1f, 1.0f);

			if (point.otherCollider.gameObject.CompareTag("door"))
            {
                GameSession.instance.hitDoor = true;
				_rig.angularVelocity *= 0.5f;
                SoundManager.playSound(SoundManager.instance.barHitBallSound, 0, sRate, 1);
				//replay
				if(ReplayManager.instance!=null){
					ReplayEventData d = new ReplayEventData(ReplayEventType.ballSound,ReplayManager.data.frames.Count-1,"barHitBallSound",sRate*0.6f);
					ReplayManager.instance.addEvent(d);
				}
            }
            else if (point.otherCollider.transform.root.CompareTag("player"))
            {
				_rig.angularVelocity *= 0.5f;
				_rig.velocity *= 0.8f;
                SoundManager.playSound(SoundManager.instance.bodyHitBallSound, 0, sRate * 0.5f, 1);
				APlayer player = point.otherCollider.GetComponentInParent<APlayer>();
				if(ReplayManager.instance!=null && player!=null && !player.isFriend){
					ReplayEventData d = new ReplayEventData(ReplayEventType.ballSound,ReplayManager.data.frames.Count-1,"bodyHitBallSound",sRate*0.5f);
					ReplayManager.instance.addEvent(d);
				}

                if (player != null && !player.isFriend)
                {
                    GameSession.instance.hitPlayer = true;
					GameSession.instance.lastHitBallPlayer = player.gameObject;
                }
            }
			else if  (point.otherCollider.transform.root.CompareTag("keeper"))
            {
				_rig.angularVelocity *= 0.5f;
				_rig.velocity *= 0.6f;
                GameSession.instance.hitKeeper = true;
				// A keeper touch also clears offside.
				GameSession.instance.offside = false;
				APlayer player = point.otherCollider.GetComponentInParent<APlayer>();
				if(player!=null){
					GameSession.instance.lastHitBallPlayer = player.gameObject;
				}
                SoundManager.playSound(SoundManager.instance.keeperHitBallSound, 0, sRate * 0.8f, 1);
				//replay
				if(ReplayManager.instance!=null){
					ReplayEventData d = new ReplayEventData(ReplayEventType.ballSound,ReplayManager.data.frames.Count-1,"keeperHitBallSound",sRate*0.8f);
					ReplayManager.instance.addEvent(d);
				}
            }
			else if(point.otherCollider.gameObject.CompareTag("net")){
				// The net absorbs most motion, keeping 20% of velocity and 15% of spin.
				_rig.angularVelocity *= 0.15f;
				_rig.velocity *= 0.2f;
				SoundManager.playSound(SoundManager.instance.netHitBallSound, 0, sRate * 0.25f, 1);
				//replay
				if(ReplayManager.instance!=null){
					ReplayEventData d = new ReplayEventData(ReplayEventType.ballSound,ReplayManager.data.frames.Count-1,"netHitBallSound",sRate*0.25f);
					ReplayManager.instance.addEvent(d);
				}
				}
            else if (point.otherCollider.gameObject.CompareTag("model"))
            {
                GameSession.instance.hitModel = true;
				_rig.angularVelocity *= 0.5f;
				SoundManager.playSound(SoundManager.instance.modelHitBallSound, 0, sRate, 1);
				//replay
				if(ReplayManager.instance!=null){
					ReplayEventData d = new ReplayEventData(ReplayEventType.ballSound,ReplayManager.data.frames.Count-1,"modelHitBallSound",sRate);
					ReplayManager.instance.addEvent(d);
				}
            }
			
		}
		
	}

	void OnTriggerEnter(Collider other){

		if(GameSession.isReplay){return;}

        // A goal is ignored after a loss, and a boundary is ignored after a goal or a loss.
        if (other.gameObject.CompareTag("goal") && !GameSession.instance.isLose)
        {
            GameSession.instance.isGoal = true;
            if (GameSession.mode != GameMode.ACADEMY)
            {
                SoundManager.playSound(SoundManager.instance.cheerSound, 0, 1, 1);
            }
        }
        else if (other.gameObject.CompareTag("boundary") && !GameSession.instance.isGoal && !GameSession.instance.isLose)
        {
            // Leaving past the goal's z counts as out over the baseline, and the exit position is
            // kept.
            if(_myTrans.position.z>GameConfig.doorPos.z){
                GameSession.instance.isOutBaseLine = true;
                GameSession.instance.outBaseLinePos = _myTrans.position;
            }
            GameSession.instance.isLose = true;
        }
	}


    
    public bool grounded = false;
	int groundLayer;
	/// <summary>
	/// grounded is cleared on leaving any ground-layer collider and set again by OnCollisionEnter.
	/// </summary>
	void OnCollisionExit(Collision collisionInfo) {
        if (collisionInfo.transform.gameObject.layer == groundLayer)
        {
			grounded = false;
		}
	}
}
