/*
 * Another teammate controller. Before the shot it hands over to FriendPlayerWaitAI; after a goal,
 * loss or hold it switches to the celebrate, happy or sad AIs. Otherwise each frame picks a
 * target: the catch point if it is first in teamMates and within 8 units of the ball, a free-run
 * spot if it is not, or the ball itself after the door or keeper was hit. It then moves there,
 * checks for a jump and turns along its velocity. The free-run spot is re-picked at most once a
 * second, from a fan of directions toward the door tested against the "enemey" layer. reachTime is
 * a field that getCatchBallPoint writes and moveToTargetPos reads.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendPlayerAI2 : BaseAI {
	Rigidbody _rig;
	protected float _playerTall;
	float _startTime;
    protected Plane plane;
	protected float maxSpd=5;
	float reactTime=0.2f;
	float reachTime;
	float _lastSetFreeRunTime;
	bool _havePlane;
	protected Vector3 _freeRunPos=new Vector3();
	Plane _plane=new Plane();
	Plane _plane1=new Plane();
	Plane _plane2=new Plane();

	protected void Start () {
		BallTrigger[] triggers = GetComponent<BasePlayer> ().triggers;
		for (int i = 0; i < triggers.Length; i++) {
			triggers [i].onHitBallHandler.Add (onHitBallTrigger);
		}
		maxSpd = GetComponent<BasePlayer> ().maxSpd;
		_playerTall = GetComponent<Collider> ().bounds.size.y;
		GetComponent<APlayer> ().disableAni = false;
		GetComponent<BasePlayer> ().toogleBallTriggers (true);

		_ani.paused = false;

		setFreeRunPos ();

		_startTime = Time.time;
		_rig = GetComponent<Rigidbody> ();
	}

	protected virtual void setFreeRunPos () {
		// The one-second throttle also covers calls from moveToTargetPos and collisions.
		if (Time.time - _lastSetFreeRunTime < 1) {
			return;
		}
		_lastSetFreeRunTime = Time.time;
		Vector3 dir = getNoEnemeyDir ();
		float dis = Random.Range (5.0f, 10);
		_freeRunPos = transform.position + dir * dis;
		_freeRunPos.y = 0;
	}

	private Vector3 getNoEnemeyDir () {
        int layerMask = 1<<(LayerMask.NameToLayer("enemey"));
		Vector3 startPos = transform.position;
		Vector3 dir = _door.transform.position - startPos;
		dir.y = 0;
		dir = dir.normalized;

		// The fan turns away from the door's side: a player right of the door uses +20 degree
		// steps and a player left of it uses -20.
		float sign=transform.position.x > _door.transform.position.x ? 20:-20;
		Vector3 startDir = Quaternion.Euler (0, sign * -3, 0) * dir;

		List<Vector3> dirs = new List<Vector3> ();
		for (int i = 0; i < 6; i++) {
			// Because startDir is already 3 steps back, i from 0 to 5 tests -60, -40, -20, 0, +20
			// and +40 degrees (times the sign) from the door direction.
			Vector3 testDir = Quaternion.Euler (0, sign * i, 0) * startDir;
			Vector3 p2 = startPos+Vector3.up*1;
			// A capsule of radius 0.5, from the feet to 1 unit up, is swept 3 units; a direction
			// is kept only if it hits nothing on the enemy layer.
			bool isHit = Physics.CapsuleCast (startPos,p2, 0.5f, testDir, 3, layerMask);
			if (!isHit) {
				dirs.Add (testDir);
			}
		}

		// The clear directions are sorted by angle to the door, so the one closest to the door
		// comes first.
		dirs.Sort((Vector3 p1, Vector3 p2) => {
			if(Mathf.Abs(Vector3.Angle(p1,dir)) < Mathf.Abs(Vector3.Angle(p2,dir))){
				return -1;
			}
			return 1;
		});

		if (dirs.Count > 0) {
			return dirs [0];
		}else{
			// When every direction is blocked, a random turn of up to 50 degrees from the door
			// direction is used.
			return Quaternion.Euler (0, Random.Range (-50f, 50f), 0) * dir;
		}
	}

	private void Update () {
		if (!GameSession.instance.shooted) {
			setAI<FriendPlayerWaitAI>();
			return;
		}

		if (GameSession.instance.isGoal) {
			if (GetComponent<BasePlayer> ().ground) {
				if (GameSession.instance.HoldingBallTeamMate == gameObject) {
					setAI<CelebrateAI> ();
				} else {
					setAI<FriendPlayerHappyAI> ();
				}
			}
			return;
		}

		if (GameSession.instance.isLose) {
			setAI<FriendPlayerSadAI> ();
			return;
		}

		if (GameSession.instance.holded) {
			setAI<FriendPlayerSadAI> ();
			return;
		}

        
		Vector3 movePos=transform.position;
		if (!GameSession.instance.hitDoor && !GameSession.instance.hitKeeper) {
			// The first teammate stays in place until the ball is within 8 units; a staying target
			// makes moveToTargetPos re-pick the free-run spot.
			if(isMostNearBallDir){
				if(isNearEnough){
					movePos = getCatchBallPoint ();
				}
			}else{
				movePos = _freeRunPos;
			}
		} else {
			movePos = _ball.transform.position;
		}
		moveToTargetPos (movePos);
		adjustMoveRotation ();
	}


    private bool isNearEnough{
        get{
            Vector3 dir = _ball.transform.position - transform.position;
            dir.y=0;
            return dir.magnitude < 8;
        }
    }

   
	/// <summary>
	/// "Nearest" here means being first in GameSession.teamMates, which must not be empty.
	/// </summary>
	private bool isMostNearBallDir{
		get{
			return GameSession.instance.teamMates.Count>0 && GameSession.instance.teamMates.IndexOf (gameObject) == 0 ;
		}
	}
   
    /// <summary>
    /// The plane is chosen the same way as in FriendPlayerAI.setPlane.
    /// </summary>
    private void setPlane(){
        Vector3 dir = _ball.transform.position - transform.position;
        dir.y=0;
        dir=dir.normalized;
        _plane1.SetNormalAndPosition(dir,transform.position);
        _plane2.SetNormalAndPosition(Vector3.left,transform.position);

        Vector3 hit1=getHitPlanePoint(_plane1);
        Vector3 hit2=getHitPlanePoint(_plane2);
        if(hit1.z > hit2.z || (_door.transform.position.z - hit2.z < 5)){
            _plane.SetNormalAndPosition(-dir, transform.position);
        }else{
            _plane.SetNormalAndPosition(Vector3.left, transform.position);
        }
    }

    private Vector3 getHitPlanePoint(Plane plane){
        Vector3 vel = ballVel;
        vel.y = 0;
        Ray ray = new Ray (_ball.transform.position, ballVel);
        float hitDis=-1;
        plane.Raycast(ray,out hitDis);

        return ray.GetPoint(hitDis);
    }

    protected Vector3 ballVel{
		get{
			return _ball.GetComponent<Rigidbody>().velocity;
		}
	}

    protected virtual Vector3 getCatchBallPoint () {
        setPlane();
        Vector3 vel = ballVel;
        vel.y=0;
        Ray ray = new Ray (_ball.transform.position, ballVel);
        float hitDis=-1;
        _plane.Raycast(ray,out hitDis);

        Vector3 point = _ball.transform.position;
        Vector3 ballSelfPos = point;
        ballSelfPos.y = 0;
        // This writes the shared reachTime field, which moveToTargetPos uses to set the speed, and
        // clears it when there is no usable crossing.
        if (hitDis > 0 && hitDis < 30) {
            float dis = Vector3.Distance (ballSelfPos, transform.position);
            float arriveTime1 = hitDis / vel.magnitude;
            float arriveTime2 = dis / maxSpd;
            if (arriveTime1 <= arriveTime2) {
                point = ray.GetPoint(hitDis);
                Vector3 p2 = point;
                p2.y = 0;
                reachTime = Vector3.Distance (ballSelfPos, p2) / vel.magnitude;
            } else {
				float runTime = dis / maxSpd;
                point = _ball.transform.position + vel * runTime;
				point.y = getBallEstimateYPoint (runTime);
            }
        } else {
            reachTime = 0;
        }

        // Unlike FriendPlayerAI, the fallback starts once the ball is above the player's height,
        // and the point is not clamped to the door.
        if (point.y > _playerTall ) {
            point=getFirstBallDropPoint();
        }
        return point;
    }

	private Vector3 getFirstBallDropPoint(){
		// This solves 0.5 g t^2 + vy t + y = 0, doubled to a = g, b = 2vy, c = 2y with g = -14.
		// For y 2 and vy 0, dt is 224 and the roots are -0.53 and 0.53. The later root, 0.53 s, is
		// used, and the flat position moves by the flat velocity times t.
		const float g=-14;
		float a=g;
		float c=_ball.transform.position.y*2;
		float b=ballVel.y*2;
		float dt = b*b- 4*a*c;
		float t = 0;
		if (dt < 0) {
			t = 0;
		} else if(dt==0){
			t=-b/(2*a);
		}else{
			float t1= (-b + Mathf.Sqrt(dt))/(2*a);
			float t2= (-b - Mathf.Sqrt(dt))/(2*a);
			t = Mathf.Max (t1, t2);
		}

        Vector3 vel=ballVel;
        vel.y=0;
        Vector3 pos = _ball.transform.position;
        pos.y = 0;
        pos+= t * vel;
        
		return pos;
	}

	protected virtual void moveToTargetPos (Vector3 pos) {
		Vector3 tempPos = pos;
		pos.y = 0;
		Vector3 selfPos = transform.position;
		selfPos.y = 0;
		Vector3 dir = (pos - selfPos).normalized;
		if (dir.y != 0) {
			dir.y = 0;
		}

		float spd=maxSpd;
		// A catch time sets the speed to the distance divided by reachTime, capped at maxSpd; with
		// no catch time the player runs at full speed.
		if (reachTime > 0) {
			spd=Vector3.Distance(tempPos,selfPos)/reachTime;
			if (spd > maxSpd) {
				spd = maxSpd;
			}
		}
		Vector3 vel = dir * spd;

		Vector3 realVel=_rig.velocity;
		bool isGround=GetComponent<BasePlayer> ().ground;

		float ttime = Vector3.Distance (_ball.transform.position, selfPos);
		bool isDoMove=false;
		const float ARRIVE_DIS=0.5f;
		// The player moves only when grounded and more than sqrt(0.5), about 0.71 units, away.
		// Only x and z are replaced, so vertical speed is kept. Otherwise the free-run spot is
		// re-picked, subject to the throttle.
		if (isGround && (tempPos - selfPos).sqrMagnitude > ARRIVE_DIS) {
			realVel.x = vel.x;
			realVel.z = vel.z;
			isDoMove=true;
		}else{
            setFreeRunPos();
        }

		float deltaY = _ball.transform.position.y - transform.position.y;
        if(isDoMove){
        	_rig.velocity = realVel;
        }

		if (isGround) {
			checkNeedJump ();
		}
	}
   
	
    private void checkNeedJump () {
        Vector3 ballVel=_ball.GetComponent<Rigidbody>().velocity;
        Vector3 planeVel = ballVel;
        planeVel.y = 0;
        Vector3 dir=transform.position - _ball.transform.position;
        dir.y = 0;
        float dis = dir.magnitude;
        Vector3 realDir = dir;
        realDir.y = 0;
        realDir = realDir.normalized;
        // The projection's length ignores direction, so the dot product below is what requires the
        // ball to be heading toward the player. A zero projection gives an infinite time, which
        // fails the 0.3 s test.
        Vector3 decVel = Vector3.Project(ballVel, realDir);
        Debug.DrawRay(_ball.transform.position, decVel);
        float arriveTime = dis / decVel.magnitude;
		float y=getBallEstimateYPoint(arriveTime);
        // The player jumps only for arrival within 0.3 s and a predicted height between one and
        // three times his own height; the jump aims to bring his top to that height.
        if(arriveTime < 0.3f && y > _playerTall && y < _playerTall*3 && Vector3.Dot( realDir, planeVel) > 0){
            Vector3 vel=_rig.velocity;
            vel.y=getJumpSpd(arriveTime, (y-(_playerTall)));
            _rig.velocity = vel;
        }
    }

	private float getBallEstimateYPoint (float t) {
		const float g=-14;
		Vector3 ballVel=_ball.GetComponent<Rigidbody>().velocity;
		// This uses the same fixed gravity of -14 as getJumpSpd and getFirstBallDropPoint.
		float dy = ballVel.y * t + 0.5f * g*t*t;
		return _ball.transform.position.y + dy;
	}

	private float getJumpSpd (float t ,float dis) {
		const float g=-14;
		// This is the same solve as in FriendPlayerAI, capped at maxSpd but with no minimum speed.
		float spd = (dis - 0.5f*g*t*t) / t;
		if(spd > maxSpd * 1f){
			spd = maxSpd*1;
		}
		return spd;
	}

	private void adjustMoveRotation () {
    	// The player turns toward the way the body is moving.
    	Vector3 velDir=_rig.velocity;
		velDir.y=0;
		// A zero velocity is skipped because LookRotation cannot use it.
		if (velDir != Vector3.zero) {
			transform.rotation = Quaternion.Lerp (transform.rotation, Quaternion.LookRotation (velDir), Time.deltaTime * 5);
		}
    }

	private void onHitBallTrigger (BallTrigger p) {

		// This handler has no once-only flag, so each qualifying contact that reaches it switches
		// to ShootAI again.
		if (Time.time - _startTime < reactTime) {
			return;
		}
		if (GameSession.instance.isLose) {
			return;
		}
		if (GameSession.instance.isGoal) {
			return;
		}
		if (!GameSession.instance.shooted) {
			return;
		}
		
		GameSession.instance.lastBallVel = GameSession.instance.shootDir * _ball.GetComponent<Rigidbody>().velocity.magnitude;
		GameSession.instance.lastHitBallPlayer = gameObject;

		ShootAI ai = setAI<ShootAI>();
		ai.touchPoint = p.touchPoint;
		GameSession.instance.reset ();
	}

	private void OnDestroy () {
		BallTrigger[] triggers = GetComponent<BasePlayer> ().triggers;
		for (int i = 0; i < triggers.Length; i++) {
			triggers [i].onHitBallHandler.Remove (onHitBallTrigger);
		}
	}



	void OnCollisionEnter(Collision collision) {
		foreach (ContactPoint contact in collision.contacts) {
			// Touching anything on the enemy layer asks for a new free-run spot; the one-second
			// throttle still applies.
			if (contact.otherCollider.gameObject.layer == LayerMask.NameToLayer ("enemey")) {
				setFreeRunPos();
			}
		}
	}
}
