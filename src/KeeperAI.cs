/*
 * Per-frame goalkeeper decision logic for a Unity scene. Update runs a fixed-priority chain of
 * checks, and the first check that returns true ends the frame. A check acts by handing control to
 * another keeper AI through setAI, by steering PlayerMove, or by writing the rigidbody velocity
 * directly. Each frame, calBallReachPlanePos fills _collidePlanePoint before the later checks read
 * it. _startTime is set on the first reacting frame after the shot and gates the time windows.
 * Child BallTrigger callbacks are registered in init and removed in OnDestroy, and the first
 * accepted touch switches to KeeperHoldBallAI.
 */
using UnityEngine;
using System.Collections.Generic;

public class KeeperAI : BaseAI {
	/// <summary>
	/// Hold-still window in seconds after the shot. checkIsReact and checkNeedReactNow scale it by
	/// reactMultipiler, but onHitBall compares against it unscaled.
	/// </summary>
	public float reactDelay = 0.25f;
	private float ballRadius;
	/// <summary>
	/// Beyond this distance to the ball, checkIsReact keeps the keeper idle once the reaction delay
	/// has passed.
	/// </summary>
	public float reactDis = 15;
	public float maxMoveSpd = 2;
	private float maxJumpSpd = 5;
	private float maxRunSpd = 4;
	
	private Transform _myTrans;

	private Transform _ballTrans;
	private Rigidbody _ballRig;
	private Transform _doorTrans;
	private float keeperRadis;

	/// <summary>
	/// Not read anywhere in this class.
	/// </summary>
	public float toDoorDis = 5;//go to door dis
	private Rigidbody _myRig;
	private Plane _plane = new Plane();

	private float _startToBallDis;
	private Ray _collidePointRay = new Ray();
	private Ball _ballCom;
	/// <summary>
	/// Predicted point where the ball crosses the plane z = keeper z, plus the time to get there. A
	/// reachTime of -1 (or any value of 0 or less) means no usable crossing. It is rewritten every
	/// frame by calBallReachPlanePos.
	/// </summary>
	private BallDropPoint _collidePlanePoint = new BallDropPoint();
	private BaseKeeper keeper;

	private float _keeperTall;
	/// <summary>
	/// Zero until the first frame after the shot that reaches checkIsReact. Every "Time.time -
	/// _startTime" window measures from that moment.
	/// </summary>
	private float _startTime;
	private int playerLayer;
	private int teammateLayer;

	public float reactMultipiler = 1;
	private PlayerMove moveComp;
	private Plane _moveBackPlane = new Plane();
	private Ray _moveBackRay = new Ray();

	private bool _isBallInDangerTrigger;
	private Ray _dangerTriggerRay = new Ray();
	private int doorDangerTriggerLayer;
	/// <summary>
	/// Latched by the first accepted ball touch so that KeeperHoldBallAI is entered only once. It
	/// is never cleared in this class.
	/// </summary>
	private bool _hitBall;

	protected override void Awake ()
	{
		base.Awake ();
		// During a replay the component switches itself off before caching anything, so Update
		// never runs.
		if (GameSession.isReplay) {
			enabled = false;
			return;
		}
		_ballCom = _ball.GetComponent<Ball> ();
		_ballTrans = _ball.GetComponent<Transform> ();
		_ballRig = _ball.GetComponent<Rigidbody> ();
		_myRig = GetComponent<Rigidbody> ();
		_myTrans = GetComponent<Transform> ();
		_doorTrans = _door.GetComponent<Transform> ();
		keeper = GetComponent<BaseKeeper>();
		maxJumpSpd = GetComponent<APlayer>().maxFlySpd;
		// Runs before init, so any ability values it writes are already in place when init and
		// Update use this object.
		new InitKeeperAbility().init(this);

		init();
	}
	private void init(){
		// This is a bit mask for Physics.Raycast, unlike playerLayer and teammateLayer, which stay
		// plain layer indices.
		doorDangerTriggerLayer = 1 << LayerMask.NameToLayer("doorDangerTrigger");
		playerLayer = LayerMask.NameToLayer("player");
		teammateLayer = LayerMask.NameToLayer("teammate");
		_startToBallDis = Vector3.Distance (_myTrans.position, _ballTrans.position);
		// Keeper height and half-width are taken from the collider's world-space bounds. Most
		// height tests compare the ball against the keeper's feet position plus _keeperTall.
		_keeperTall = GetComponent<Collider> ().bounds.size.y * 1;
		keeperRadis = GetComponent<Collider> ().bounds.size.x / 2;
		_ani.playAni("stand", false);
		GetComponent<APlayer>().disableAni  = false;
		ballRadius = _ball.GetComponent<Collider> ().bounds.size.x / 2;
		var triggers = GetComponentsInChildren<BallTrigger> ();
		for (var i = 0; i < triggers.Length; i++) {
			triggers[i].onHitBallHandler.Add(onHitBall);
			triggers[i].onHitBallStayHandler.Add(onHitBallStay);
		}
		// Freezing X and Z rotation leaves only yaw free. jump and fly later swap this to free Z
		// instead, so the body can roll during a dive.
		_myRig.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
		moveComp = GetComponent<PlayerMove>();
		moveComp.rotateSpd = 10;
	}

	private void Update () {
		if (checkIsGameEnd ()) {
			return;
		}
		if (checkIsWaitShoot ()) {
			return;
		}
		if (checkIsLate ()) {
			return;
		}
		// Cached once per frame because the property raycasts, and the later checks read the
		// cached value.
		_isBallInDangerTrigger = isBallInDangerTrigger;
		calBallReachPlanePos ();

		// The order below is the priority. An early save reaction comes before the reaction-delay
		// hold, and any check that returns true blocks every check after it.
		if (checkNeedReactNow ()) {
			return;
		}

		if (checkIsReact ()) {
			return;
		}



		if (checkNeedJumpToCatchDropBall ()) {
			return;
		}
		if (checkNeedJumpOrFly ()) {
			return;
		}
		if (checkNeedMoveToBall()) {
			return;
		}
		if (checkNeedMoveBack()) {
			return;
		}
		if (checkNeedMoveToCollidePoint()) {
			return;
		}
		if (checkNeedRunForCornorBall()) {
			return;
		}

		// Fallback when nothing acted: turn on the spot to face the ball.
		towardTarget (_ball);
	}

	private bool checkIsGameEnd(){
		if (GameSession.instance.isLose) {
			setAI<KeeperHappyAI>();
			
			return true;
		}
		if (GameSession.instance.isGoal) {
			setAI<KeeperSadAI>();
			
			return true;
		}
		return false;
	}

	private bool checkIsWaitShoot(){
		if(!GameSession.instance.shooted) {
			setAI<KeeperWaitAI>();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Fires when a fast, low ball (speed above twice maxRunSpd, 8 with the initial value of 4) is
	/// already 0 to 2 units past the keeper in z, 1 to 5 units away, and still aimed at the danger
	/// trigger.
	/// </summary>
	private bool checkIsLate(){
		var ballToMeDis = Vector3.Distance(_ballTrans.position, _myTrans.position);
		var ballToMeDZ = _ballTrans.position.z - _myTrans.position.z;
		if(ballToMeDZ >= 0 && ballToMeDZ < 2 && ballToMeDis > 1 && ballToMeDis < 5){
			if(_ballTrans.position.y - _myTrans.position.y < 2){
				if(_ballRig.velocity.magnitude > maxRunSpd * 2 && isBallInDangerTrigger){
					setAI<KeeperLateAI>();
					return true;
				}
			}
		}
		return false;
	}

	private bool checkIsReact(){
		// The first call after the shot records the start time. Because checkNeedReactNow runs
		// earlier in Update, it still sees _startTime as 0 on that first frame.
		if (_startTime == 0 && GameSession.instance.shooted) {
			_startTime = Time.time;
		}
		// A ball with greater z than the keeper is between the keeper and the goal, so the delay
		// and distance holds are skipped.
		if(_ballTrans.position.z > _myTrans.position.z){
			return false;
		}
		// Returning true here makes Update stop, so the keeper stays idle until both the delay and
		// the distance allow a reaction.
		if (Time.time - _startTime < reactDelay * reactMultipiler) {
			return true;
		}

		if (Vector3.Distance (_ballTrans.position, _myTrans.position) > reactDis) {
			return true;
		}
		return false;
	}

	private bool checkNeedJumpToCatchDropBall(){
		// Only considered 0.85 s after the start time. It targets a slow ball dropping almost
		// straight onto the keeper: within 0.35 horizontally and up to 1 above head height.
		if(Time.time - _startTime < 0.85f){
			return false;
		}
		var ballVelPro = Vector3.ProjectOnPlane(_ballRig.velocity, Vector3.up);
		var ballToMe = _ballTrans.position - _myTrans.position;
		ballToMe.y = 0;
		var ballToMeDis = ballToMe.magnitude;
		var ballToMeDY = _ballTrans.position.y - _myTrans.position.y - _keeperTall;
		if(ballToMeDis <= 0.35f  && ballToMeDY <= 1 && ballToMeDY > 0 && ballVelPro.magnitude <= maxRunSpd){
			
			var spd = _myRig.velocity;
			spd *= 0.3f;
			// Aims to reach the ball in 0.5 s. For example, with ballToMeDY = 1, getJumpSpd gives
			// (1 + 0.5*14*0.25)/0.5 = 5.5, which is then capped at 0.8 * maxJumpSpd.
			spd.y = getJumpSpd(0.5f, ballToMeDY) * 1;
			if(spd.y > maxJumpSpd * 0.8f){
				spd.y = maxJumpSpd * 0.8f;
			}
			// Lifts the body 0.05 before writing the velocity. Horizontal speed keeps 30% of the
			// current run.
			_myRig.MovePosition(_myTrans.position + Vector3.up * 0.05f);
			_myRig.velocity = spd;
			
			setAI<KeeperJumpUpAI>();
			
			return true;
		}

		return false;
	}

	private bool checkNeedReactNow(){
		// A zero or negative delay disables this instant reaction entirely.
		if (reactDelay * reactMultipiler <= 0) {
			return false;
		}
		var meToBall = _myTrans.position - _ballTrans.position;
		meToBall.y = 0;
		var meToBallDis = meToBall.magnitude;
		var isInDangerTrigger = _isBallInDangerTrigger;
		var ballDropPointDY = _collidePlanePoint.pos.y - (_myTrans.position.y + _keeperTall);
		var ballToMeFlyAxieDis = getBallToMeFlyAxiesDis(_collidePlanePoint.pos);
		var ballPro = Vector3.ProjectOnPlane(_ballRig.velocity, Vector3.up).magnitude;
		// meToBall points from the ball to the keeper, so a positive dot means the ball is
		// travelling toward the keeper.
		var dot = Vector3.Dot(meToBall, _ballRig.velocity);
		if (dot > 0 && Time.time - _startTime <= Mathf.Max(reactDelay, 0.15f) && isInDangerTrigger&& meToBallDis < 4 && _collidePlanePoint.reachTime <= 0.255f  && ballPro > maxRunSpd) {
			
			// && binds tighter than ||. The test is (drop point at most 0.5 below head and still
			// rising faster than 4) or (drop point above head).
			var isBallAbove = ballDropPointDY >= -0.5f && _ballRig.velocity.y > 4 || ballDropPointDY > 0;
			if (ballToMeFlyAxieDis < 1 && isBallAbove) {
				
				var keeperBack = setAI<KeeperSaveBackAI>();
				// A high ball within 1 unit sideways gets a backward save with a random upward
				// speed between 65% and 100% of maxJumpSpd.
				keeperBack.startVel = new Vector3(0, Random.Range(maxJumpSpd * 0.65f, maxJumpSpd * 1), 0);
				
				return true;
			} else if (ballToMeFlyAxieDis < 1.85f && !isBallAbove) {
				
				var keeperLow = setAI<KeeperSaveLowAI>();
				return true;
				
			}
			
			
		}
		return false;
	}
	
	private bool checkNeedJumpOrFly(){
		var ballDropPoint = _collidePlanePoint;
		
		
		// A reachTime of 0 or less means the ball is not coming to the keeper's plane, and it
		// would also make the speed division below meaningless.
		if (ballDropPoint.reachTime <= 0) {
			return false;
		}
		var meToCollidePoint = ballDropPoint.pos - _myTrans.position;
		var meToCollidePointNoY = meToCollidePoint;
		meToCollidePointNoY.y = 0;
		var isCollidePointNearMe = meToCollidePointNoY.magnitude;
		var ballToMe = _ballTrans.position - _myTrans.position;
		ballToMe.y = 0;
		var ballToMeDis = ballToMe.magnitude;
		var ballDropPointDY = ballDropPoint.pos.y - _myTrans.position.y - _keeperTall;
		// This is the run speed needed to reach the crossing in time. For example, 2 units in 0.25
		// s gives 8, which is above the initial maxRunSpd of 4, so the fly branch is taken instead
		// of jump.
		var needSpd = isCollidePointNearMe / ballDropPoint.reachTime;
		var maxGetSpd = Mathf.Min(needSpd, maxRunSpd);
		var isTooHigh = ballDropPointDY  >= 2;
		var isHigh = ballDropPointDY  > 0.15f;
		var isBallInDangerTrigger = this._isBallInDangerTrigger;
		var isMeCrossBall = _myTrans.position.z > _ballTrans.position.z;
		var isNeedSpdFit = needSpd <= maxRunSpd;
		var isMeNearTarget = isCollidePointNearMe < 3 && ballDropPoint.reachTime < 0.3f;
		// The keeper counts as already on the ball when within 60% of the summed ball and keeper
		// radii.
		var isMeNearEnoughToTarget = isCollidePointNearMe <= (ballRadius + keeperRadis) / 1 * 0.6f;
		var isDisFit = ballToMeDis <= 7.5f;
		var isBetterJump = ballDropPointDY  >= 0;
		var ballToDoor = (_doorTrans.position - _ballTrans.position).normalized;
		var ballSpdFit = _ballRig.velocity.magnitude > maxRunSpd * 0.6f;
		var ballToMeFlyAxieDis = getBallToMeFlyAxiesDis(ballDropPoint.pos);
		// Despite its name, this blocks the dive when the crossing is within 0.4 sideways and not
		// above head height.
		var ballIsTooFar = ballToMeFlyAxieDis < 0.4f && !isBetterJump;
		var allow = isDisFit && isMeCrossBall && !isTooHigh && isMeNearTarget && isBallInDangerTrigger && ballSpdFit && !ballIsTooFar;
		// Fly is used when running cannot make it and the keeper is not already there. Jump is
		// used when the point is at or above head height and reachable by running.
		if(!isNeedSpdFit && allow && !isMeNearEnoughToTarget){
			fly(ballDropPoint.reachTime, ballDropPointDY, ballDropPoint.pos);
			return true;
		}else if(isBetterJump  && allow && isNeedSpdFit ){
			jump(ballDropPoint.reachTime, ballDropPointDY, ballDropPoint.pos);
			return true;
		}
		
		
		return false;
	}

	private bool checkNeedMoveToCollidePoint(){
		var isBallInDangerTrigger = this._isBallInDangerTrigger;
		var isMeCrossBall = _myTrans.position.z > _ballTrans.position.z;
		var ballDropPoint = _collidePlanePoint;
		if (isMeCrossBall && ballDropPoint.reachTime > 0 && isBallInDangerTrigger) {
			
			
			var meToCollidePoint = ballDropPoint.pos - _myTrans.position;
			var meToCollidePointNoY = meToCollidePoint;
			meToCollidePointNoY.y = 0;
			var isCollidePointNearMe = meToCollidePointNoY.magnitude;
			var ballDropPointDY = ballDropPoint.pos.y - _myTrans.position.y - _keeperTall;
			// The needed speed is inflated 2.5 times before being capped at maxRunSpd. For
			// example, 0.5 units in 1 s gives 1.25.
			var needSpd = isCollidePointNearMe / ballDropPoint.reachTime * 2.5f;
			var maxGetSpd = Mathf.Min(needSpd, maxRunSpd);
			if (isCollidePointNearMe >= 0.25f && maxGetSpd > 0.3f) {
				var pos = ballDropPoint.pos;
				// The target is clamped to 0.5 in front of the goal's z so the keeper never runs
				// into the goal.
				if(pos.z > GameConfig.doorPos.z - 0.5f){
					pos.z = GameConfig.doorPos.z - 0.5f;
				}
				moveComp.moveUpdate(pos, maxGetSpd, 0, ArriveMoveEnum.IMMDIATELY_STOP, false);
				
				
			} else {
				
				
				moveComp.looAtTarget(_ballTrans.position);
				
			}
			// Returns true even when the keeper only turns, which still blocks the later checks
			// for this frame.
			return true;
		}
		return false;
	}
	private void calBallReachPlanePos(){
		var ballToDoor = (_doorTrans.position - _ballTrans.position).normalized;
		// A plane with normal Vector3.back through the keeper is the plane z = keeper z.
		_plane.SetNormalAndPosition (Vector3.back, _myTrans.position);
		if (_ballRig.velocity.sqrMagnitude == 0) {
			_collidePlanePoint.pos = _ballTrans.position;
			_collidePlanePoint.reachTime = -1;
		} else {
			var ballVelWithSpin = _ballRig.velocity;
			_collidePointRay.direction = ballVelWithSpin;
			_collidePointRay.origin = _ballTrans.position;
			var disToPlane = -1f;
			_plane.Raycast(_collidePointRay, out disToPlane);
			var collidePoint = _collidePointRay.GetPoint(disToPlane);
			// The crossing is only predicted while the ball is still in front of the keeper,
			// meaning smaller z.
			if (_ballTrans.position.z < _myTrans.position.z) {
				var meToCollidePoint = _myTrans.position - _ballTrans.position;
				meToCollidePoint.y = 0;
				// This is the ball's speed along the flat direction toward the keeper. Example: 6
				// units at 12 gives time 0.5. If the ball moves away, the speed is negative, so
				// reachTime is negative and the reachTime > 0 checks ignore it.
				var mySpd = Vector3.Dot(ballVelWithSpin, meToCollidePoint.normalized);
				var time = meToCollidePoint.magnitude / mySpd;
				// Adds the vertical drop 0.5 * -realGravity * time² to the straight-line ray
				// point.
				var dy = 0.5f * -_ballCom.realGravity * time * time;
				collidePoint.y = collidePoint.y + dy;//drop
				// The predicted centre never goes below one ball radius, which is resting on the
				// ground.
				if (collidePoint.y < ballRadius) {
					collidePoint.y = ballRadius;
				}
				
				_collidePlanePoint.pos = collidePoint;
				_collidePlanePoint.reachTime =  time;
			} else {
				_collidePlanePoint.pos = _ballTrans.position;
				_collidePlanePoint.reachTime = -1;
			}
			
		}
	}

	private Vector3 getRealBallVelWithSpin(){
		// Adds the ball's per-step velocity change divided by its step time to the rigidbody
		// velocity.
		return _ballRig.velocity + _ballCom.deltaVel / _ballCom.deltaTime;
	}

	private bool checkNeedMoveToBall(){
		var tar = _ballTrans.position;
		// Only acts while the ball is inside a box 19 units either side of the goal in x and from
		// 15 in front to 1 behind the goal's z.
		if (!isInGoalArea (tar)) {
			return false;
		}
		// The ball is behind the keeper, closer to the goal, so the keeper chases it directly.
		if (tar.z > _myTrans.position.z) {
			moveComp.moveUpdate (tar, maxRunSpd, 0.2f, ArriveMoveEnum.IMMDIATELY_STOP, false);
			return true;
		} else {
			var meToBall = tar - _myTrans.position;
			meToBall.y = 0;
			var meToBallDis = meToBall.magnitude;
			// Passed as moveUpdate's third argument: 5 while dribbling, 0.2 otherwise.
			var dribbleDis = GameSession.instance.isDribble?5:0.2f;
			var p = tar;
			if(p.z > GameConfig.doorPos.z - 0.5f){
				p.z = GameConfig.doorPos.z - 0.5f;
			}

			// When hitKeeper is set, the keeper runs to any ball within 12. Otherwise it only goes
			// for slow balls within 8, or 16 while dribbling.
			if (GameSession.instance.hitKeeper && meToBallDis < 12) {
				moveComp.moveUpdate (p, maxRunSpd, dribbleDis, ArriveMoveEnum.IMMDIATELY_STOP, false);
				return true;
			}

			var ballDrop = _collidePlanePoint;
			var ballSpdPro = Vector3.ProjectOnPlane(_ballRig.velocity, Vector3.up);
			var ballDis = GameSession.instance.isDribble?16:8;
			if (meToBallDis < ballDis  && ballSpdPro.magnitude < maxRunSpd) {
				moveComp.moveUpdate (p, maxRunSpd, dribbleDis, ArriveMoveEnum.IMMDIATELY_STOP, false);
				return true;
			}
		}
		return false;
	}

	private bool checkNeedMoveBack(){
		var ballDropPoint = _collidePlanePoint;
		var ballDropPointDY = ballDropPoint.pos.y - (_myTrans.position.y + _keeperTall);
		var meToBall = _ballTrans.position - _myTrans.position;
		meToBall.y = 0;
		var ballVelPro = _ballRig.velocity;
		ballVelPro.y = 0;
		// A negative z velocity means the ball is heading away from the goal.
		if (ballVelPro.z < 0) {
			return false;
		}
		var inHigh = ballDropPointDY >0.75f && ballDropPointDY <1.6f;//keeper not rest well on ground
		var nearCollidePoint = ballDropPointDY >= 0 && GameConfig.doorPos.z - _ballTrans.position.z < 1.5f && ballDropPointDY <1.6f;
		var ballHighAndKeeperFit = inHigh || nearCollidePoint;
		// The first branch is a backward jump for a ball close above the keeper (within 2) in a
		// head-height band, when the ball is near the goal or moving at least maxRunSpd.
		if (_myTrans.position.z > _ballTrans.position.z && Vector3.Magnitude (meToBall) < 2 && ballHighAndKeeperFit) {
			
			
			if (GameConfig.doorPos.z - _ballTrans.position.z < 3 || ballVelPro.magnitude >= maxRunSpd * 1) {
				var dotDown = Vector3.Dot(_ballRig.velocity.normalized, Vector3.up);
				// dotDown is the up-component of the ball's direction. Values of 0.3 or more,
				// meaning a steeply rising ball, skip the jump.
				if(dotDown < 0.3f){
					var spd = Vector3.zero;
					
					// 80% of the speed needed to meet the drop point, capped at 75% of maxJumpSpd.
					spd.y = getJumpSpd(ballDropPoint.reachTime, ballDropPointDY) * 0.8f;
					if(spd.y > maxJumpSpd * 0.75f){
						spd.y = maxJumpSpd * 0.75f;
					}
					var keeperBack = setAI<KeeperJumpBackAI>();
					keeperBack.startVel = spd;
					return true;
				}
			} 
		}
		
		// The second branch handles a ball more than 1 above head height that is still moving
		// toward the goal. The keeper runs to where its straight path meets the goal plane, but
		// only if there is at least 0.8 of room before the goal's z and 0.2 s have passed.
		if (ballDropPointDY > 1) {
			if(_myTrans.position.z > _ballTrans.position.z && ballVelPro.z > 0.1f){
				if(GameConfig.doorPos.z - _myTrans.position.z >= 0.8f && Time.time - _startTime > 0.2f){
					_moveBackPlane.SetNormalAndPosition(Vector3.back, GameConfig.doorPos);
					_moveBackRay.origin = _ballTrans.position;
					_moveBackRay.direction = _ballRig.velocity;
					var disToPlane = -1f;
					_moveBackPlane.Raycast(_moveBackRay, out disToPlane);
					var gotoPoint = _moveBackRay.GetPoint(disToPlane);
					if(gotoPoint.z > GameConfig.doorPos.z - 0.5f){
						gotoPoint.z = GameConfig.doorPos.z - 0.5f;
					}
					moveComp.moveUpdate(gotoPoint, maxRunSpd, 0, ArriveMoveEnum.IMMDIATELY_STOP, false);
					return true;
				}
				
			}
		}
		return false;
	}

	private bool checkNeedRunPosition(){
		// Works on flat (y = 0) positions and stops while the ball is aimed at the danger trigger
		// or while dribbling.
		if (_isBallInDangerTrigger) {
			return false;
		}
		var pd = _doorTrans.position;
		pd.y = 0;
		var pball = _ballTrans.position;
		pball.y = 0;
		var p = _myTrans.position;
		p.y = 0;
		var d = Vector3.Distance(p, pball);
		if(GameSession.instance.isDribble){
			return false;
		}
		if (d < 20) {

			var dp = Vector3.Magnitude(p - pd);
			var ballToDoor = (pd - pball).normalized;
			// The target stands on the door-to-ball line at the keeper's current distance from the
			// door, but at least 2.5 from it.
			var tar = pd + (-ballToDoor * Mathf.Max(dp, 2.5f));
			tar.y = 0;
			
			if(tar.z > _doorTrans.position.z - 0.5f){
				tar.z = _doorTrans.position.z - 0.5f;
			}
			// Keeps the target within 4.9 of the goal's centre in x.
			if(tar.x > GameConfig.doorPos.x + 3.9f + 1f){
				tar.x = GameConfig.doorPos.x + 3.9f + 1f;
			}
			if(tar.x < GameConfig.doorPos.x - 3.9f - 1f){
				tar.x = GameConfig.doorPos.x - 3.9f - 1f;
			}
			moveComp.moveUpdate(tar, maxRunSpd , 0, ArriveMoveEnum.PRE_DECELERATE, true);
			
			// Faces the ball when moving slowly (under half maxRunSpd) or within 0.5 of the
			// target. Otherwise it faces where it is running.
			if(_myRig.velocity.magnitude < maxRunSpd / 2 || Vector3.Distance(_myTrans.position, tar) <= 0.5f){
				towardTarget(_ball);
			} else {
				towardPos(tar);
			}
			
			return true;
		}
		return false;
	}

	private void jump(float reachTime, float delatY, Vector3 collidePoint){
		// The horizontal push is limited by maxJumpSpd. The vertical speed is computed to arrive
		// in reachTime and capped at 0.8 * maxJumpSpd.
		collidePoint = getRealCollidePointBySpin(collidePoint, reachTime);
		var ballToPlaneDis = getBallToMeFlyAxiesDis(collidePoint);
		var needSpd = ballToPlaneDis / reachTime;
		var canGetSpd = Mathf.Min(maxJumpSpd, needSpd);
		

		var ballToMeFlyAxieDis = getBallToMeFlyAxiesDis(collidePoint);
		var ballPro = _ballRig.velocity;
		ballPro.y = 0;
		
		var ballToTarget = (collidePoint - _myTrans.position);
		var ballToPlaneDir = ballToTarget;
		ballToPlaneDir.y = 0;
		var realDir = ballToPlaneDir.normalized;
		
		
		var spd = realDir * canGetSpd;
		spd.y = getJumpSpd(reachTime, delatY);
		if(spd.y > maxJumpSpd * 0.8f){
			spd.y = maxJumpSpd * 0.8f;
		}

		// Chooses by the unshifted crossing height. Below head height + 1, with more than 0.1 s
		// left, the keeper does a forward dive that faces against the ball's flat motion. Between
		// head height and head height + 2.5, the move is handed to KeeperJumpBackAI. Otherwise
		// nothing changes, and the caller still returns true.
		if (_collidePlanePoint.pos.y < _keeperTall + 1 && reachTime > 0.1f) {
			//前扑
			
			if(ballPro.sqrMagnitude > 1){
				_myTrans.forward = -ballPro.normalized;
			}
			_myRig.MovePosition(_myTrans.position + Vector3.up * 0.05f);
			_myRig.velocity = spd;


			var jumpUp = setAI<KeeperJumpUpAI>();
		} else if (_collidePlanePoint.pos.y > _keeperTall && _collidePlanePoint.pos.y < _keeperTall + 2.5f) {
			
			// Frees Z rotation and freezes Y for the backward jump.
			_myRig.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
			
			var jumpBack = setAI<KeeperJumpBackAI>();
			jumpBack.startVel = spd;
			
			
		}
	}

	private void fly(float reachTime, float delatY, Vector3 collidePoint){
		collidePoint = getRealCollidePointBySpin(collidePoint, reachTime);
		var ballToPlaneDis = getBallToMeFlyAxiesDis(collidePoint);
		var needSpd = ballToPlaneDis / reachTime;
		var canGetSpd = Mathf.Min(maxJumpSpd, needSpd);

		var ballToTarget = (collidePoint - _myTrans.position);
		var ballToPlaneDir = ballToTarget;
		ballToPlaneDir.y = 0;
		var realDir = ballToPlaneDir.normalized;

		var powerDivide = 0.7f;
		// The horizontal push is reduced for long dives. Example: a distance of 3, _keeperTall 1.8
		// and a point at y 0.6 give hight 0.6, so powerDivide becomes (3 - 0.6)/3 = 0.8. Short
		// dives use 0.7.
		if (ballToPlaneDis > _keeperTall) {
			var hight = (_keeperTall - collidePoint.y) * 0.5f;
			if (hight < 0) {
				hight = 0;
			}
			powerDivide = (ballToPlaneDis - hight) / ballToPlaneDis;
		}
		var spd = realDir * canGetSpd * powerDivide;
		if (delatY > 0) {
			spd.y = getJumpSpd(reachTime, delatY) * 1.5f;
		}
		if(spd.y > maxJumpSpd * 0.8f){
			spd.y = maxJumpSpd * 0.8f;
		}
		// Movement toward the goal (+z) is cut to a fifth. Movement away is kept.
		if (spd.z > 0) {
			spd.z /= 5;
		}

		_myRig.MovePosition(_myTrans.position + Vector3.up * 0.05f);
		_myRig.velocity = spd;
		var realToTar = collidePoint - _myTrans.position;
		realToTar.y = 0;
		var toBallDis = realToTar.magnitude;
		var ballToMeFlyAxieDis = getBallToMeFlyAxiesDis(collidePoint);
		var ballPro = _ballRig.velocity;
		ballPro.y = 0;
		_myRig.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		var spdPro = Vector3.ProjectOnPlane(spd, Vector3.up);
		var axie = realDir;
		// 1/(0.5 - reachTime) reaches 1 at 0.5 s or less before it, and is clamped to 0 once
		// reachTime exceeds 0.5. anglarSpdByY stays at 1 up to y = 2 and falls after that, for
		// example 0.5 at y = 4.
		var anglarSpdByTime = Mathf.Clamp(1/(0.5f -reachTime), 0, 1);
		var anglarSpdByY = Mathf.Clamp(1/(collidePoint.y / 2), 0, 1);
		float anglarSpdMax = 1.85f;
		var anglarSpd = anglarSpdMax * anglarSpdByTime * anglarSpdByY;
		// Whatever the factors give, the roll speed ends between 1 and 1.85. It is negated when
		// diving toward +x, so the body rolls toward the dive.
		anglarSpd = Mathf.Clamp(anglarSpd, 1, anglarSpdMax);
		anglarSpd *= spd.x > 0? -1:1;
		towardPos(_myTrans.position - Vector3.forward, true);
		if (delatY < -0.5f) {
			// For low balls the roll is multiplied by (3 - y). For example, y = 0.5 gives 2.5.
			anglarSpd *=  1 - collidePoint.y + 2;
		}
		var angularVel = new Vector3 (0, 0, anglarSpd);
		_myRig.angularVelocity = angularVel;
		if (delatY < -0.5f && ballToMeFlyAxieDis > 0.5f) {
			
			var flyLowAi = setAI<KeeperFlyLowAI>();
			
		} else if(reachTime * needSpd < 3.3f && delatY > 0.5f && ballToMeFlyAxieDis > 1.5f){
			var flyHighAi = setAI<KeeperFlyHighAI>();
			
		} else {
			var flyAi = setAI<KeeperFlyAI>();
		}
	}

	private Vector3 getRealCollidePointBySpin(Vector3 collidePoint, float reachTime){
		// Uses the ball's sideways (x) acceleration over 90% of reachTime. Example: an
		// acceleration of 4 and a reachTime of 0.5 give 0.5*4*0.45² ≈ 0.41, which is clamped to
		// ±0.5.
		Vector3 accSpd = _ballCom.deltaVel / _ballCom.deltaTime;
		float horizonalSpd = Vector3.Dot(accSpd, Vector3.right);
		float needTime = reachTime * 0.9f;
		float deltaDis = 0.5f * horizonalSpd * needTime * needTime;
		deltaDis = Mathf.Clamp(deltaDis, -0.5f, 0.5f);
		return collidePoint + Vector3.right * deltaDis;
	}

	/// <summary>
	/// Returns the absolute x offset from the keeper to the point, ignoring y and z.
	/// </summary>
	private float getBallToMeFlyAxiesDis(Vector3 collidePoint){
		var meToCollide = collidePoint - _myTrans.position;
		
		var v = meToCollide.x;
		if (v < 0) {
			v *= -1;
		}
		return v;
	}

	private float getJumpSpd(float t, float dis){
		var a = -14f;
		//v0t + 0.5*a*t*t = dy;//s = v0t + 0.5at * t
		//v0 = (dy - 0.5 * a*t*t) / t;

		var spd = (dis - 0.5f * a*t*t) / t;

		return spd;
	}


	private bool isInGoalArea(Vector3 pos){
		var topZ = GameConfig.doorPos.z - 15;
		var downZ = GameConfig.doorPos.z + 1;
		var left = GameConfig.doorPos.x - 19;
		var right = GameConfig.doorPos.x + 19;
		// All bounds are exclusive.
		if(pos.x < right && pos.x >left && pos.z < downZ && pos.z > topZ){
			return true;
		}
		return false;
	}

	
	/// <summary>
	/// True when the ball's path hits the goal danger trigger within 35 units and it moves more
	/// along the ground than up or down.
	/// </summary>
	private bool isBallInDangerTrigger{
		get{
			_dangerTriggerRay.origin = _ballTrans.position;
			_dangerTriggerRay.direction = _ballRig.velocity;
			var res = Physics.Raycast(_dangerTriggerRay, 35f, doorDangerTriggerLayer);
			if (res) {
				var speed = _ballRig.velocity;
				// Example: a velocity of (6,3,0) gives an up² of 9 against a flat² of 36, so it is
				// dangerous. A velocity of (2,5,0) gives 25 against 4, so it is not.
				var upVel = Vector3.Project(speed, Vector3.up);
				var flatVel = Vector3.ProjectOnPlane(speed, Vector3.up);
				var upSpdSqr = upVel.sqrMagnitude;
				var flatSpdSqr = flatVel.sqrMagnitude;
				if(upSpdSqr < flatSpdSqr){//水平分速度足够大时认为是危险的球
					return true;
				}
			}
			return false;
		}
	}

	private void towardTarget(GameObject target, bool rightNow = false){
		if (target == _ball) {
			towardPos(_ballTrans.position, rightNow);
		} else {
			towardPos(target.transform.position, rightNow);
		}
	}

	private void towardPos(Vector3 target, bool rightNow = false){
		var ap = GetComponent<APlayer>();
		// Only turns when grounded, and only around yaw. A zero flat offset would have no look
		// direction, so it is skipped.
		if (ap.ground) {
			var tar = target - _myTrans.position;
			tar.y = 0;
			if(tar.magnitude != 0){
				var neewRotate = Quaternion.LookRotation(tar).eulerAngles;
				neewRotate.x = 0;
				neewRotate.z = 0;
				if(!rightNow){
					// The blend factor is deltaTime * 30, for example 0.5 per frame at 60 fps.
					_myTrans.localRotation = Quaternion.Lerp(_myTrans.localRotation, Quaternion.Euler(neewRotate), Time.deltaTime * 30);
				} else {
					_myTrans.localRotation = Quaternion.Euler(neewRotate);
				}
			}
		}
	}

	private bool isNearestToBall{
		get{
			var res = true;
			var meToBallDis = (_myTrans.position - _ballTrans.position).sqrMagnitude;
			// Any teammate strictly closer makes this false. An empty teammate list leaves it
			// true.
			for(int i = 0, max = GameSession.instance.teamMates.Count; i < max; i ++){
				var mateToBall = (GameSession.instance.teamMates[i].transform.position - _ballTrans.position).sqrMagnitude;
				if(mateToBall < meToBallDis){
					res = false;
					break;
				}
			}
			return res;
		}
	}

	private void onHitBall(BallTrigger trigger){
		if (_hitBall) {
			return;
		}
		// Touches during the unscaled reaction delay are ignored. onHitBallStay has no such check,
		// so a touch that continues can still be accepted later.
		if (Time.time - _startTime < reactDelay) {
			return;
		}
		_hitBall = true;
		towardTarget(_ball, true);

		// Snaps to face the ball before handing off, so the hold starts from the touch point the
		// trigger recorded.
		var keeperHold = setAI<KeeperHoldBallAI>();
		keeperHold.holdPoint = trigger.touchPoint;
	}

	private void onHitBallStay(BallTrigger trigger){
		if (_hitBall) {
			return;
		}
		_hitBall = true;
		towardTarget(_ball, true);
		var keeperHold = setAI<KeeperHoldBallAI>();
		keeperHold.holdPoint = trigger.touchPoint;
	}

	void OnDestroy(){
		// Unregisters the same callbacks init added, so the triggers do not call back into a
		// destroyed component.
		var triggers = GetComponentsInChildren<BallTrigger> ();
		for (var i = 0; i < triggers.Length; i++) {
			triggers[i].onHitBallHandler.Remove(onHitBall);
			triggers[i].onHitBallStayHandler.Remove(onHitBallStay);
		}
	}

	private bool checkNeedRunForCornorBall(){
		if (GameSession.instance.isDribble) {
			return false;
		}
		// Predicts where the ball comes down to head height + 0.5. Drops more than 2.5 s away, or
		// while this keeper is nearest to the ball, are ignored.
		var dp = 	_ballCom.getDropPoint(_keeperTall + 0.5f);
		if (dp.reachTime > 2.5f) {
			return false;
		}
		if (isNearestToBall) {
			return false;
		}
		var mToB = _myTrans.position - _ballTrans.position;
		mToB.y = 0;
		var disMToB = mToB.magnitude;
		if (disMToB > 15) {
			return false;
		}

		var mToTar = dp.pos - _myTrans.position;
		mToTar.y = 0;
		var dis = mToTar.magnitude;
		if (dis > 15) {
			return false;
		}
		var needSpd = dis / dp.reachTime;
		var timeNeed = dis / maxRunSpd;
		// The run must take 1.5 s or less at maxRunSpd, which is 6 units at the initial speed of
		// 4.
		if (timeNeed > 1.5f) {
			return false;
		}

		// Aims 0.65 further toward the goal, but never closer than 0.15 to its z.
		dp.pos.z += 0.65f;
		if (GameConfig.doorPos.z - dp.pos.z < 0.15f) {
			dp.pos.z = GameConfig.doorPos.z - 0.15f;
		}
		// Within 0.25 the keeper does not move, yet it still returns true, which blocks the
		// fallback turn.
		if(dis > 0.25f){
			moveComp.moveUpdate(dp.pos, maxRunSpd, 0, ArriveMoveEnum.IMMDIATELY_STOP, false);
		}
		return true;
	}

	private float getReachBallTime(Vector3 fromPos, float spd){
		Vector3 vec = fromPos - _ballTrans.position;
		vec.y = 0;
		float disFromBall = vec.magnitude;
		// Closing speed is the given speed plus the ball's speed toward fromPos, and the time is
		// the flat distance divided by it.
		float mySpd = spd + Vector3.Dot(_ballRig.velocity, vec.normalized);
		float reachTime = disFromBall / mySpd;
		return reachTime;
	}
}
