/*
 * Controls a teammate once the shot has been taken. Each Update runs a fixed chain of checks:
 * pause, game end, reaction delay, jump, chase ball, then run to an attacking spot. The first
 * check that returns true ends the frame; if none does, the player faces the ball. Ball contact
 * comes through BallTrigger handlers that Start registers and OnDestroy removes; the handler
 * claims the ball and switches to DribbleAI or ShootAI. Catch points come from casting the ball's
 * velocity onto a plane through the player; when the ball would pass too high, the ball's drop
 * point is used instead.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendPlayerAI : BaseAI {
	Rigidbody _rig;
	protected float _playerTall;
	float _startTime;
	Ball ballCom;

	Transform _myTrans;
	Transform _ballTrans;
	Transform _doorTrans;
	BasePlayer player;
	Rigidbody _ballRig;
	PlayerMove moveComp;
	LevelData levelData;
    protected Plane plane;

	bool _hitTrigger;
	protected float maxSpd=5;
	public float reactTime=0.2f;
	/// <summary>
	/// Vector3.zero means no attacking spot has been chosen yet; checkNeedRunPosition picks one
	/// once and then keeps it.
	/// </summary>
	Vector3 _runTargetPos=Vector3.zero;
	Plane _plane=new Plane();
	Plane _plane1=new Plane();
	Plane _plane2=new Plane();
 
	/// <summary>
	/// One instance is reused, so every getCatchBallPoint call overwrites and returns the same
	/// object.
	/// </summary>
	BallDropPoint _ballDropPoint=new BallDropPoint();

	protected Vector3 ballVel{
		get{
			return _ballRig.velocity;
		}
	}

	protected void Start () {
		moveComp=GetComponent<PlayerMove>();
		moveComp.rotateSpd = 15;

		_ballTrans=_ball.transform;
		_myTrans=transform;
		_doorTrans=_door.transform;
		_ballRig=_ball.GetComponent<Rigidbody>();

		player = GetComponent<BasePlayer> ();
		BallTrigger[] triggers = player.triggers;
		for (int i = 0; i < triggers.Length; i++) {
			triggers [i].onHitBallHandler.Add (onHitBallTrigger);
		}
		maxSpd = player.maxSpd*1;
		// The collider height is used as the reach height in the catch and jump checks.
		_playerTall = GetComponent<Collider> ().bounds.size.y;
		GetComponent<APlayer> ().disableAni = false;
		player.toogleBallTriggers (true);

		_ani.paused = false;

		// _startTime anchors the reaction delay, the 0.1 s hit lockout and the 0.6 and 0.65 s
		// movement delays.
		_startTime = Time.time;
		_rig = GetComponent<Rigidbody> ();
		ballCom = _ball.GetComponent<Ball> ();
		levelData=LevelManager.instance.getDataByLevel(GameSession.level);

	}

	private void Update () {
		
		if(checkIsGamePause()){
			return;
		}

		if(checkIsGameEnd()){
			return;
		}

		if(checkIsReact()){
			return;
		}

		if(checkNeedJump()){
			return;
		}
		
		if(checkNeedChaseBall()){
			return;
		}

		if(checkNeedRunPosition()){
			return;
		}

		// Only a grounded, almost still player (squared speed below 0.1) turns toward the ball.
		if(player.ground){
			if(_rig.velocity.sqrMagnitude<0.1f){
				moveComp.looAtTarget(_ballTrans.position, 4f);
			}
		}
	}

	bool checkIsGamePause () {
		if (!GameSession.instance.shooted) {
			setAI<FriendPlayerWaitAI>();
			return true;
		}
		return false;
	}

	/// <summary>
	/// On a goal, true is returned even while airborne, so nothing else runs until the player lands
	/// and the celebration AI is chosen.
	/// </summary>
	bool checkIsGameEnd () {
		if (GameSession.instance.isGoal) {
			if (player.ground) {
				if (GameSession.mode != GameMode.ACADEMY) {
					// The player who last took the ball celebrates, while the others run to him;
					// academy mode uses the small celebration for everyone.
					if (GameSession.instance.HoldingBallTeamMate == gameObject) {
						setAI<CelebrateAI> ();
					} else {
						setAI<RunToTeammateAI>();
					}
				} else {
					setAI<SmallCelebrateAI>();
				}
			}
			return true;
		}

		if (GameSession.instance.isLose || GameSession.instance.holded) {
			setAI<FriendPlayerSadAI> ();
			return true;
		}
		return false;
	}

	bool checkIsReact(){
		// During the first reactTime seconds after Start (0.2 by default) the player does nothing.
		if (Time.time - _startTime < reactTime) {
			return true;
		}
		return false;
	}

	bool checkNeedChaseBall () {
		if(!player.ground){
			return false;
		}

		Vector3 p2b = _ballTrans.position - _myTrans.position;
		p2b.y = 0f;
		float distance=p2b.magnitude;
		// While another player is dribbling, this player does not chase the ball.
		if (GameSession.instance.isDribble && GameSession.instance.lastHitBallPlayer != gameObject) {
			return false;
		}

		// With several teammates, the one picked by isMostNearBallDir chases within 10 units; once
		// something has been hit, any teammate within 30 units chases.
		if (distance < 10f && GameSession.instance.teamMates.Count>1 && isMostNearBallDir) {
			moveToBallDropPos();
			return true;
		}

		if(distance<30f && GameSession.instance.teamMates.Count>1 && GameSession.instance.hitSomthing){
			moveToBallDropPos ();
			return true;
		}

		// A lone teammate chases only within 3 units after 0.65 s. This branch still returns
		// false, so Update goes on, and checkNeedRunPosition then returns false because the count
		// is 1.
		if(GameSession.instance.teamMates.Count==1 && distance < 3f && Time.time-_startTime >0.65f){
			moveToBallDropPos ();
		}

		return false;
	}

	bool checkNeedRunPosition(){
		if(!player.ground){
			return false;
		}

		if(Time.time-_startTime<0.6f){
			return false;
		}

		// The player runs to a spot only while the ball's z is at least his own.
		if(_ballTrans.position.z < _myTrans.position.z){
			return false;
		}

		int count=GameSession.instance.teamMates.Count;

		if(count<=1){
			return false;
		}

		// With exactly two teammates, no attacking run is made on corner cameras or corner levels.
		if(count<=2){
			if(InitScene.instance.enableCam.isCornorCam || levelData.isCornor){
				return false;
			}
		}

		if (_runTargetPos == Vector3.zero) {
			// The side is picked from the player's x relative to the door. Left of it gives an x
			// offset of -10 to 3, otherwise 3 to 10; z lies 5 to 12 short of the door.
			if(_myTrans.position.x < GameConfig.doorPos.x){
				_runTargetPos = GameConfig.doorPos+new Vector3 (Random.Range (-10f, 3f), 0, -Random.Range(5f,12f));
			}else{
				_runTargetPos = GameConfig.doorPos+new Vector3 (Random.Range (3f, 10f), 0, -Random.Range(5f,12f));
			}
		}

        // The player runs at 80 percent speed toward the spot, using an arrive radius of 3.
        moveComp.moveUpdate(_runTargetPos,maxSpd * 0.8f, 3, ArriveMoveEnum.PRE_DECELERATE, false);
		return true;
	}

	protected virtual void moveToBallDropPos () {
		BallDropPoint ballDropPoint = getCatchBallPoint();
		Vector3 tempPos=ballDropPoint.pos;
		float reachTime=ballDropPoint.reachTime;
		Vector3 pos=tempPos;
		pos.y = 0;
		Vector3 selfPos = _myTrans.position;
		selfPos.y = 0;
		Vector3 dir=(tempPos-selfPos);
		dir.y=0;
		Vector3 dirNormal=dir.normalized;

		float distance=Vector3.Distance(tempPos,selfPos);
		float spd=maxSpd;
		// The speed is set so the player arrives with the ball and never faster than maxSpd. For
		// example, 6 units with a reachTime of 2 gives 3. A reachTime of 0 means no timing, so he
		// runs at full speed.
		if (reachTime > 0) {
			spd=distance/reachTime;
			if (spd > maxSpd) {
				spd = maxSpd;
			}
		}

		if(player.ground){
            float enterRaduis=0;
            ArriveMoveEnum arriveMove=ArriveMoveEnum.PRE_DECELERATE;
            moveComp.moveUpdate(tempPos, spd, enterRaduis, arriveMove, false);
		}
	}

	/// <summary>
	/// Two planes go through the player: one facing the ball and one with a leftward normal. The
	/// ball-facing plane is used when the ball's path crosses it at a larger z than the other
	/// plane, or when the other crossing is within 5 units of the door's z. Otherwise the
	/// leftward-normal plane is used.
	/// </summary>
	private void setPlane () {
		Vector3 dir = _ballTrans.position - _myTrans.position;
		dir.y = 0;
		dir = dir.normalized;
		_plane1.SetNormalAndPosition (dir, _myTrans.position);
		_plane2.SetNormalAndPosition (Vector3.left, _myTrans.position);

		Vector3 hit1 = getHitPlanePoint (_plane1);
		Vector3 hit2 = getHitPlanePoint (_plane2);
		if (hit1.z > hit2.z || (_doorTrans.position.z - hit2.z < 5)) {
			_plane.SetNormalAndPosition (-dir, _myTrans.position);
		} else {
			_plane.SetNormalAndPosition (Vector3.left, _myTrans.position);
		}
	}

	private Vector3 getHitPlanePoint (Plane plane) {
		Vector3 vel = ballVel;
		vel.y = 0;
		Ray ray = new Ray (_ballTrans.position, ballVel);
		float hitDis=-1;
		// The return value of Raycast is ignored, so the point is taken at whatever distance it
		// writes out.
		plane.Raycast(ray,out hitDis);

		return ray.GetPoint(hitDis);
	}

	protected virtual BallDropPoint getCatchBallPoint () {
		setPlane();
		Vector3 vel = ballVel;
		vel.y=0;
		Ray ray = new Ray (_ballTrans.position, ballVel);
		float hitDis=-1;
		_plane.Raycast(ray,out hitDis);

		Vector3 point = _ballTrans.position;
		const float maxCatchDis=30;
		float reachTime=0;
		Vector3 ballSelfPos = point;
		ballSelfPos.y = 0;
		// Only crossings between 0 and 30 units along the ray count. Otherwise the point stays at
		// the ball and reachTime is 0.
		if (hitDis > 0 && hitDis < maxCatchDis) {
			float dis = Vector3.Distance (ballSelfPos, _myTrans.position);
			float arriveTime1 = hitDis / vel.magnitude;
			float arriveTime2 = dis / maxSpd;
			// Example: a crossing 6 units away with a flat ball speed of 12 takes 0.5 s, while the
			// player, 10 units from the ball at maxSpd 5, needs 2 s. So the ball gets there first,
			// the crossing becomes the target and reachTime is 0.5. In the opposite case, the
			// target is where the ball will be after the player's run time.
			if (arriveTime1 <= arriveTime2) {
				point = ray.GetPoint(hitDis);
				Vector3 p2 = point;
				p2.y = 0;
				reachTime = Vector3.Distance (ballSelfPos, p2) / vel.magnitude;
			} else {
				float runTime = dis / maxSpd;
				point = _ballTrans.position + vel * runTime;
				point.y = getBallEstimateYPoint (runTime);
			}
		} else {
			reachTime = 0;
		}

		// A ball above 1.5 times the player's height cannot be reached, so the player goes to
		// where it drops, 0.5 units toward -z. The target is also never past the door's z.
		if (point.y > _playerTall*1.5f ) {
			point=getFirstBallDropPoint();
			point += Vector3.back * 0.5f;
		}
		if (point.z > _doorTrans.position.z) {
			point.z = _doorTrans.position.z;
		}

		_ballDropPoint.pos=point;
		_ballDropPoint.reachTime=reachTime;
		
		return _ballDropPoint;
	}

	private bool isMostNearBallDir{
		get{
			// The player is picked at rank 0 unless he is the current holder, or at rank 1 when
			// the holder is GameStatus's first teammate.
			int order=GameStatus.instance.getNearBallFriendOrder(gameObject);
			if(order==0 && GameSession.instance.HoldingBallTeamMate != gameObject){
				return true;
			}else if(order==1 && GameSession.instance.HoldingBallTeamMate == GameStatus.instance.teamMates[0].gameObject){
				return true;
			}
			return false;
		}
	}

	private Vector3 getFirstBallDropPoint () {
		// The drop height asked of Ball.getDropPoint is the player's height plus 0.6 when an enemy
		// is within 2 units, and minus 1 otherwise; a height of 1.8 gives 2.4 or 0.8.
		float lastDis =isEnemeyNear? -0.6f : 1;
		return ballCom.getDropPoint (_playerTall-lastDis).pos;
	}

	private bool isEnemeyNear{
		get{
			List<GameObject> enemeyList=GameSession.instance.enemeys;
			int len=enemeyList.Count;
			for (int i = 0; i < len; i++) {
				if(Vector3.Distance(enemeyList[i].transform.position,_myTrans.position) <= 2f){
					return true;
				}
			}
			return false;
		}
	}

	private bool checkNeedJump () {
		if (!player.ground) {
			return false;
		}

		Vector3 ballVel=_ballRig.velocity;
		Vector3 planeVel = ballVel;
		planeVel.y = 0;
		Vector3 ballPos=_ballTrans.position;
		Vector3 myPos=_myTrans.position;
		Vector3 dir = myPos - ballPos;
		dir.y = 0;
		float dis = dir.magnitude;
		// Jumps are only considered within 3 flat units of the ball.
		if (dis > 3f)
			return false;
		Vector3 realDir = dir;
		realDir.y = 0;
		realDir = realDir.normalized;
		float decVel = Vector3.Dot(ballVel, realDir);
		// A negative or zero approach speed makes arriveTime negative or infinite, and the
		// arriveTime range check then rejects it.
		float arriveTime = dis / decVel;
		// The height is predicted at 1.25 times the arrival time. For example, 2 units at an
		// approach speed of 8 gives 0.25 s, so the height is checked at 0.3125 s.
		float y=getBallEstimateYPoint(arriveTime*1.25f);
		float yOffset=y-_myTrans.position.y-_playerTall;
		float planeAngle=Vector3.Dot (dir.normalized, planeVel.normalized);
		// The jump needs all of these: the ball at least 0.5 above the player's feet, arrival
		// between 0.01 and 0.5 s, a predicted height up to 1.2 above the head, and a ball path
		// within about 32 degrees of straight at the player (cosine above 0.85). Horizontal speed
		// is then cut to 85 percent.
		if(ballPos.y-myPos.y>0.5f && arriveTime<0.5f && arriveTime>0.01f && yOffset > 0 && yOffset<1.2f && planeAngle>0.85f){
			Vector3 vel=_rig.velocity;
			vel*=0.85f;
			vel.y=getJumpSpd(arriveTime, y-_playerTall*1);
			_rig.velocity = vel;
			return true;
		}
		return false;
	}

	private float getBallEstimateYPoint (float t) {
		Vector3 ballVel=_ballRig.velocity;
		float gravity=ballCom.realGravity*-1;
		// This is projectile motion with the ball's own gravity negated: vy of 3 and gravity 14
		// give 1.5 - 1.75 = -0.25 after 0.5 s.
		float dy = ballVel.y * t + 0.5f * gravity * t * t;
		return _ballTrans.position.y + dy;
	}

	private float getJumpSpd (float t ,float dis) {
		float gravity=-14;
		// Solving dis = v t + 0.5 g t^2 with g = -14: dis 1 and t 0.25 give (1 + 0.4375) / 0.25 =
		// 5.75. That is then capped at maxSpd, and raised to at least 2.
		float spd = (dis - 0.5f*gravity*t*t) / t;
		if(spd > maxSpd * 1f){
			spd = maxSpd*1;
		}
		if(spd<2f){
			spd=2;
		}
		return spd;
	}

	private void onHitBallTrigger (BallTrigger p) {
		// Contacts within 0.1 s of Start, after a goal, before the shot or while held are ignored.
		if (Time.time - _startTime < 0.1f) {
			return;
		}
		if (GameSession.instance.isGoal) {
			return;
		}
		if (!GameSession.instance.shooted) {
			return;
		}
		if (GameSession.instance.holded) {
			return;
		}

		// isLose is read only after checkIsOutOfCam has run.
		CheckIsGameOver.instance.checkIsOutOfCam ();
		if (GameSession.instance.isLose) {
			return;
		}

		// _hitTrigger lets this handler act at most once for this component.
		if(_hitTrigger){
			return;
		}
		_hitTrigger=true;

		// An offside touch ends the attempt as a loss, unless a goal already stands, and shows the
		// hint.
		if (GameSession.instance.offside) {
			if (!GameSession.instance.isGoal) {
				GameSession.instance.isLose = true;
			}
			Debug.LogWarning("OFFSIDE for player");
			OffsideHint.create ();
			return;
		}

		// The stored velocity keeps the shot direction but takes the ball's current speed.
		GameSession.instance.lastBallVel = GameSession.instance.shootDir * _ballRig.velocity.magnitude;
		GameSession.instance.lastHitBallPlayer = gameObject;
		GameSession.instance.HoldingBallTeamMate = gameObject;

		if(checkCanDribble(p.touchPoint)){
			setAI<DribbleAI>();
			return;
		}

		ShootAI ai;
		ai = setAI<ShootAI>();
		// The touch point is handed over before GameSession.reset, and usingHead is set after it.
		ai.touchPoint = p.touchPoint;
		GameSession.instance.reset ();
		GameSession.instance.usingHead = p.touchPoint == TouchPoint.TOP;
		GameSession.instance.isPlayerNotShooted = false;

        SoundManager.playSound(SoundManager.instance.getBall,0);
        
		GameSession.instance.getBallEffect=true;
		// The effect is spawned at the ball's position after a 0.001 s delay and removed after 1.2
		// s.
		DelayCall.call((object x) => {
			GameObject asset=Resources.Load<GameObject>("prefabs/GetBallEffect");
			GameObject effect=Instantiate(asset);
			effect.transform.position=_ballTrans.position;
			Destroy(effect,1.2f);
		}, 0.001f);
	} 

	private bool checkCanDribble(TouchPoint p){
		if(!player.ground){
			return false;
		}
		if(GameSession.instance.hitSomthing){
			return false;
		}
		// Touches other than the head become a dribble whenever DribbleAI.blockShoot is true.
		// Otherwise there is no dribble if the player faces more than 75 degrees from +z, or if
		// DribbleAI.mustShoot is true.
		if(p!=TouchPoint.TOP && DribbleAI.blockShoot(gameObject)){
			return true;
		}
		if(Mathf.Abs(Quaternion.Angle(_myTrans.rotation, Quaternion.LookRotation(Vector3.forward))) >=75){
			return false;
		}
		if(DribbleAI.mustShoot(gameObject,transform.forward)){
			return false;
		}

		return true;
	}

	private void OnDestroy () {
		BallTrigger[] triggers = player.triggers;
		for (int i = 0; i < triggers.Length; i++) {
			// Removing the handler means the triggers no longer call into this component.
			triggers [i].onHitBallHandler.Remove (onHitBallTrigger);
		}
	}
}

/// <summary>
/// A target spot paired with the time the ball needs to get there; a reachTime of 0 tells the mover
/// to run at full speed.
/// </summary>
public class BallDropPoint{
	public float reachTime;
	public Vector3 pos;
}
