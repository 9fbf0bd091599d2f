/*
 * Steers one opposing player in live play: Update runs checks in a fixed priority order, and the
 * first that returns true owns the frame. That check either passes control on through setAI or
 * steers through PlayerMove. Timing windows count from _startTime, which is set in Start, so the
 * reaction pause, tackles and jumps are measured from when this component began. The ball-contact
 * callback is added to each of the player's triggers in Start and removed in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class EnemeyPlayerAI : BaseAI
{
	Rigidbody _rig;
	float maxSpd = 3f;
	float _playerTall;
	float _startTime;
	Ball ballCom;
	Transform _ballTrans;
	Transform _myTrans;
	Transform _doorTrans;
	//移动组件
	BasePlayer player;
	public float reactTime = 0.15f;
	Rigidbody _ballRig;
	LevelData levelData;
	PlayerMove moveComp;
	float _lastRunPositionTime;
	Plane _plane;
	protected virtual void Start () {
		_lastRunPositionTime = Time.time;
		moveComp = GetComponent<PlayerMove>();
		moveComp.rotateSpd = 25f;

		_myTrans =	transform;
		
		_doorTrans = _door.transform;
		_ballTrans = _ball.transform;
		_ballRig = _ball.GetComponent<Rigidbody>();
		player = GetComponent<BasePlayer>();
		foreach(var item in player.triggers)
		{
			item.onHitBallHandler.Add(onHitBallTrigger);
		}
		_playerTall = GetComponent<Collider>().bounds.size.y ;
		// The top speed is randomized to 90–100% of the player's top speed, so 6 gives 5.4 to 6.
		maxSpd = player.maxSpd * Random.Range(0.9f,1f);
		player.disableAni = false;
		_rig = GetComponent<Rigidbody>();
		_startTime = Time.time;
		ballCom = _ball.GetComponent<Ball>();
		levelData = LevelManager.instance.getDataByLevel(GameSession.level);

		// Only rotation about Y stays free, so physics contacts cannot tip the player over.
		_rig.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
	}

	/// <summary>
	/// This latch is set when this instance commits to a tackle, sudden turn, jump or ball kick,
	/// and it is never cleared here. Once it is set, the tackle and sudden-turn checks, the contact
	/// handler and the idle look in Update stand down.
	/// </summary>
	bool _hitTrigger;

	// Update is called once per frame
	void Update () {
		// This is cleared each frame; in this class only chaseBall sets it again, and only near
		// the dribbler.
		player.keepAlert = false;

		// The tackle checks run before checkNeedReact, so they can fire inside the reaction pause.
		if(checkIsGamePaused())return;
		if(checkIsGameEnd())return;
		if(checkNeedTacleWhenShot())return;
		if(checkNeedTacleBall())return;
		if(checkNeedTaclePlayer())return;
		if(checkNeedSuddenRotate())return;
		if(checkNeedReact())return;
		if(checkNeedJump())return;
		if(checkNeedChaseBall())return;
		if(checkNeedRunPosition())return;
	
		// This is reached only when no check claimed the frame; a grounded player slower than
		// about 0.32 turns to face the ball.
		if(!_hitTrigger && player.ground )
		{
			if(_rig.velocity.sqrMagnitude < 0.1f)
			{
				moveComp.looAtTarget(_ballTrans.position);
			}
		}
	}

	bool checkNeedReact()
	{
		// The player holds still for reactTime after start, and the time is halved once the ball
		// has hit the door or a player, so 0.15 s becomes 0.075 s. Corner levels skip the pause.
		float p = 1;  //如果动作已经开始，就需要反应速度增加
		if(GameSession.instance.hitDoor || GameSession.instance.hitPlayer)
		{
			p = 0.5F;
		}
		//刚发呆一下
		if(Time.time - _startTime < reactTime * p && !levelData.isCornor)
		{
			return true;
		}
		return false;
	}

	bool checkIsGamePaused()
	{
		if(!GameSession.instance.shooted)
		{
			setAI<EnemeyPlayerWaitAI>();
			return true;
		}
		return false;
	}

	bool checkIsGameEnd()
	{
		if(GameSession.instance.isGoal)
		{
			setAI<EnemeyPlayerSadAI>();
			return true;
		}

		if(GameSession.instance.isLose || GameSession.instance.holded)
		{
			setAI<EnemeyPlayerHappyAI>();
			return true;
		}
		return false;
	}


	bool checkNeedTacleBall()
	{
		if(!player.ground)
		{
			return false;
		}

		if(_hitTrigger)
		{
			return false;
		}
		Vector3 ballPos = _ballTrans.position;
		Vector3 myPos = _myTrans.position;
		Quaternion _rotation = Quaternion.LookRotation(ballPos - myPos);
		// This only applies within 0.35 s of start, after the shot, while enemeyTacledBall is
		// false.
		if(!GameSession.instance.enemeyTacledBall && GameSession.instance.shooted  && player.ground && Time.time - _startTime < 0.35f)
		{
			Vector3 dir = ballPos - myPos;
			dir.y = 0;
			float dis = dir.sqrMagnitude;
			// This is a squared flat distance, so the ball must be between 0.3 m and about 2.24 m
			// away.
			if(dis > 0.3f * 0.3f && dis < 5f)
			{
				Vector3 ballSpeed = _ballRig.velocity;
				if(ballSpeed.sqrMagnitude > 12 * 12)
				{
					Vector3 ballDir = _ballRig.velocity;
					ballDir.y = 0;
					ballDir = ballDir.normalized;
					float dot = Vector3.Dot(ballDir,-_myTrans.forward.normalized);
					float dot2 = Vector3.Dot(ballDir,-dir.normalized);
					// An absolute dot of at least 0.7 puts the ball's path within about 45° of the
					// facing axis, and dot2 of at least 0.35 means the ball heads toward the
					// player. Low balls are tackled, and high ones are jumped at only with tighter
					// alignment. The method returns true either way.
					if(Mathf.Abs(dot) >= 0.7f && dot2 >= 0.35f)
					{
						if(ballPos.y < 1.2f)
						{
							setAI<EnemeyPlayerTacleBallAI>();
							_hitTrigger = true;
						}else if(dot2 > 0.7f && dot > 0.8f)
						{
							var ai = setAI<EnemeyPlayerJumpAI>();
							ai.needRotate = false;
							ai.fromTime = Time.time;
							_hitTrigger = true;
						}
						return true;
					}
				}
			}
		}

		return false;
	}

	bool checkNeedTaclePlayer()
	{
		if(!player.ground)
		{
			return false;
		}

		if(GameSession.instance.HoldingBallTeamMate == null)
		{
			return false;
		}

		Vector3 ballPos = _ballTrans.position;
		Vector3 myPos = _myTrans.position;
		float dis = Vector3.Distance(myPos, ballPos);

		bool enough = false;
		if(!_hitTrigger && GameSession.instance.isDribble && player.ground)
		{

			if(_ballTrans.position.y < 1.6f)
			{
				Transform trans = GameSession.instance.HoldingBallTeamMate.transform;

				DribbleAI ai = trans.GetComponent<DribbleAI>();
				Vector3 defendTrans = trans.forward;

				Vector3 defenePlayerToMePos = _myTrans.position - trans.position;

				int order = GameStatus.instance.getNearBallEnemeyOrder(gameObject);
				// The tackle needs the player to face the dribbler (dot above 0.1), to rank 0 in
				// getNearBallEnemeyOrder and to be within 2 m of the ball, with the dribble at
				// most half done.
				float dot = Vector3.Dot(_myTrans.forward, -defenePlayerToMePos.normalized);
				//离球近的可以拱
				if(dot > 0.1f && order == 0 && dis< 2.0f && ai.dribbleProgress <= 0.5F)
				{
					enough = true;
				}
			}
		}

		if(enough)
		{
			setAI<EnemeyPlayerTaclePlayerlAI>();
			_hitTrigger = true;
			return true;
		}
		return false;
	}

	bool checkNeedTacleWhenShot()
	{
		if(GameSession.instance.isDribble)
		{
			return false;
		}

		if(!player.ground )
		{
			return false;
		}
		
		if(_hitTrigger)return false;

		if(GameSession.instance.HoldingBallTeamMate == null)
		{
			return false;
		}

		// The player must already move at about 71% of top speed (squared factor 0.5) and be
		// within 0.25 s of start.
		if(_rig.velocity.sqrMagnitude < maxSpd * maxSpd * 0.5f)
		{
			return false;
		}

		if(Time.time - _startTime > 0.25f)
		{
			return false;
		}

		

		
		var shooter = GameSession.instance.HoldingBallTeamMate.transform;
		Vector3 ballPos = _ballTrans.position;
		Vector3 myPos = _myTrans.position;
		Vector3 shootPos = shooter.position;
		
		float dis = Vector3.Distance(myPos, ballPos);
		float disToShooter = Vector3.Distance(_myTrans.position, shooter.position);
		
		int order = GameStatus.instance.getNearBallEnemeyOrder(gameObject);

		Vector3 ballRigVelocity = _ballRig.velocity;
		ballRigVelocity.y = 0;

		// A slide is allowed only while slideTacled is false, and any enemy's slide sets it. The
		// ball must be below 1.05 m and within 3.5 m, 0.8 to 4.5 m from the shooter, and faster
		// than about 3.9 m/s flat (squared 15).
		if( !GameSession.instance.slideTacled  && ballPos.y < 1.05f && dis < 3.5f && disToShooter >= 0.8f && disToShooter <= 4.5f  && ballRigVelocity.sqrMagnitude > 15 )
		{
			Vector3 ballToShooter = ballPos - shooter.position;
			ballToShooter.y = 0;
			Vector3 meToshoot = myPos - ballPos;
			meToshoot.y = 0;

			float dot = Vector3.Dot(meToshoot.normalized, _myTrans.forward);
			float dot2 = Vector3.Dot(_myTrans.forward, ballRigVelocity.normalized);
			// A dot below 0 means the ball is ahead, and a dot2 within ±0.5 means its path crosses
			// the facing at roughly 60° to 120°.
			if(  dot < 0f && dot2 <0.5f && dot2 > -0.5f ) 
			{
				// The player faces a point 1.5 m ahead of the ball along its travel, leading the
				// moving ball.
				Vector3 targetBallPos = ballPos + ballRigVelocity.normalized * 1.5f;
				Vector3 targetDir = targetBallPos - _myTrans.position;
				targetDir.y = 0;
				_myTrans.forward = targetDir.normalized;
				setAI<SlideTacleAI>();
				_hitTrigger = true;

				GameSession.instance.slideTacled = true;
				return true;
			}
		}


		//只对离球近的拱
		if(disToShooter <= 1.5f && dis <= 1.5f && order == 0 )
		{
			// This close block needs the player within 1.5 m of both shooter and ball and ranked
			// 0. It fires when the flat ball direction lies within about 53° of the facing axis
			// (absolute dot at least 0.6). A still ball normalizes to zero, so shootDir stands in.
			Vector3 dir = _ballRig.velocity;
			dir.y = 0;
			dir = dir.normalized;
			if(dir.sqrMagnitude == 0f)
			{
				dir = GameSession.instance.shootDir;
				dir.y = 0;
				dir = dir.normalized;
			}
			//球方向与自己的成直线
			float dot = Vector3.Dot(dir, -_myTrans.forward.normalized);
			if(Mathf.Abs(dot) >= 0.6f)
			{
				setAI<EnemeyPlayerTaclePlayerlAI>();
				_hitTrigger = true;
				return true;
			}
		}
		return false;
	}

	bool checkNeedSuddenRotate()
	{
		bool enough = false;
		if(!_hitTrigger && GameSession.instance.isDribble && player.ground)
		{
			if(_ballTrans.position.y < 1.6f)
			{
				Vector3 myToBall = _ballTrans.position - _myTrans.position;
				myToBall.y = 0;
				Transform trans = GameSession.instance.HoldingBallTeamMate.transform;

				DribbleAI ai = trans.GetComponent<DribbleAI>();
				
				// This applies only early in a dribble (progress up to 0.2) within 8 m. The player
				// aims 5 m ahead of the ball along the dribbler's facing and hands that direction
				// to SuddenRotateAI if the turn exceeds 45° and it ranks 0.
				if(ai != null && ai.dribbleProgress <= 0.2f && myToBall.sqrMagnitude < 8 * 8)
				{
					int order = GameStatus.instance.getNearBallEnemeyOrder(gameObject);

					Vector3 path = _ballTrans.position + trans.forward * 5f;
					Vector3 pathDir = path - _myTrans.position;
					pathDir.y = 0;
					float difAngle = Vector3.Angle(pathDir, _myTrans.forward);
					if(difAngle > 45f  && order <= 0)
					{
						SuddenRotateAI ai2 = setAI<SuddenRotateAI>();
						ai2.newDir = pathDir;
						_hitTrigger = true;
						return true;
					}
				}

			}
		}
		return false;
	}

	bool checkNeedChaseBall()
	{
		if(!player.ground)
		{
			return false;
		}
		Vector3 dif = _myTrans.position - _ballTrans.position;
		dif.y = 0;
		float dis = dif.magnitude;
		// With one enemy it chases within 10 m or after any hit, and returns true even while
		// chaseBall declines in its first 0.03 s.
		if(GameSession.instance.enemeys.Count <= 1)
		{
			if(dis <= 10 || GameSession.instance.hitSomthing)
			{
				chaseBall();
				return true;
			}
		}

		//跟随的对象是拿球的人，必须去拱
		GameObject target = GameStatus.instance.getFollowTarget(gameObject);
		if(target == GameSession.instance.HoldingBallTeamMate )
		{
			if(GameSession.instance.isDribble)
			{
				return chaseBall();
			}
		}
		int order = GameStatus.instance.getNearBallEnemeyOrder(gameObject);
		
		// Rank 0 always chases, rank 1 chases within 5 m, ranks up to 1 chase after any hit, and
		// anyone chases within 5 m during a dribble.
		if(order == 0 )
		{
			return chaseBall();
		}else if(order == 1 && dis <= 5f)
		{
			return chaseBall();
		}else if(GameSession.instance.hitSomthing && order <= 1)
		{
			return chaseBall();
		}else if(dis <= 5f && GameSession.instance.isDribble)
		{
			return chaseBall();
		}
		return false;
	}

	bool checkNeedRunPosition()
	{
		if(!player.ground)
		{
			return false;
		}

		//没拱成功跑位置去断截
		if(Time.time - _lastRunPositionTime < 0.5f)
		{
			return false;
		}
		// The timestamp is refreshed before the start check, so this body runs once per 0.5 s;
		// between runs, Update falls through to the idle look.
		_lastRunPositionTime = Time.time;
		bool enough = Time.time - _startTime > 0.1f;
		if(!enough)
		{
			return true;
		}
		GameObject target = GameStatus.instance.getFollowTarget(gameObject);
		if(target == null)
		{
			return false;
		}

		//跑到球前面3米，执行断截策略
		Vector3 targetPos = target.transform.position + Vector3.forward * 3f;  
		
		//不能在球的前面    
		if(targetPos.z > GameConfig.doorPos.z - 3f)targetPos.z = GameConfig.doorPos.z - 3f;
		// The target is 3 m along +z from the follow target, capped 3 m short of the door; a
		// target at z 12 with the door at z 14 gives 15, capped to 11. The player runs only if
		// that point is ahead in z; otherwise it turns to the ball or bleeds 1% of its velocity.
		if(targetPos.z > _myTrans.position.z)
		{
			
			moveComp.moveUpdate(targetPos,maxSpd * 0.9f,4,ArriveMoveEnum.PRE_DECELERATE);
		}else
		{
			if(_rig.velocity.sqrMagnitude < 0.5f)
			{
				moveComp.looAtTarget(_ballTrans.position,4);
			}else
			{
				_rig.velocity *= 0.99f;
			}
		}
		return true;
	}

	//防守带球过人
	bool checkNeedDefendDribble()
	{
		//守带球过人
		if(GameSession.instance.isDribble &&  GameSession.instance.HoldingBallTeamMate != null)
		{
			float dis = Vector3.Distance(_myTrans.position  , _ballTrans.position);
			GameObject target = GameStatus.instance.getFollowTarget(gameObject);
			//只对跟随对象执行
			if(target == GameSession.instance.HoldingBallTeamMate)
			{
				if(_myTrans.position.z > _ballTrans.position.z + 1.5F)
				{
					if(GameConfig.doorPos.z - _myTrans.position.z > 6F)
					{
						if(_myTrans.position.z - _ballTrans.position.z < 6F)
						{
							setAI<DefenceDribblePlayerAI>();
							return true;
						}
						
					}
				}
				
			}
			
		}
		return false;
	}

	//够接近执行操作
	protected virtual bool isNearEnough
	{
		get
		{
			Vector3 dif = _ballTrans.position - _myTrans.position;
			dif.y = 0;
			if(GameSession.instance.hitDoor || GameSession.instance.hitPlayer )
			{
				return dif.magnitude < 20f;
			}else
			{
				return dif.magnitude < 18f;
			}
		}
	}


	//追球
	bool chaseBall()
	{
		bool enough = Time.time - _startTime > 0.03f;
		if(!enough)
		{
			return false;
		}
		
		
		Vector3 ball2Me = _ballTrans.position - _myTrans.position;
		Vector3 me2ball = ball2Me ;
		me2ball.y = 0;
		float dis = me2ball.magnitude;
		Vector3 dir = me2ball.normalized;

		Vector3 targetPos = _ballTrans.position;
		// This is positive when the ball is higher than the player by more than its collider
		// height. The player then aims at the predicted drop point, otherwise at the ball, kept
		// 0.1 m short of the door's z.
		float arriveDis = _ballTrans.position.y - _myTrans.position.y - _playerTall;
		if( arriveDis > 0 )
		{
			targetPos = getFirstBallDropPoint();

		}else
		{
			Vector3 v = _ballRig.velocity;
         	Vector3 ballDir = v;
			ballDir.y = 0;
		}
		
		
		//落点不能在球门的前面
		if(targetPos.z > GameConfig.doorPos.z - 0.1f)targetPos.z = GameConfig.doorPos.z - 0.1f;
		
		Vector3 dir2 = targetPos - _myTrans.position;
		dir2.y =0;
		dir2 = dir2.normalized;
		if(!GameSession.instance.isDribble)
		{
			Vector3 newForward = dir2;
			// For 0.25 s after start, within 6 m, the heading blends from the current facing
			// toward the target by deltaTime×5 (about 8% per frame at 60 fps). The run aims 1.5 m
			// along that heading, so the turn is gradual; within 0.15 m the player only rotates.
			if(Time.time - _startTime < 0.25f && reactTime > 0f && dis < 6)
			{
				//开始逐渐靠近真正方向,反方向时候晚一些
				newForward = Vector3.Lerp(_myTrans.forward,dir2,Time.deltaTime * 5f).normalized;
				targetPos = targetPos = newForward * 1.5f + _myTrans.position;
			}else
			{
				newForward = dir2;
			}
			float spdRate = arriveDis > 0 ? 1f : 1f;
			
			if(dis > 0.15f)
			{
				
				moveComp.moveUpdate(targetPos, maxSpd * spdRate,0,ArriveMoveEnum.PRE_DECELERATE);
			}else
			{
				_myTrans.rotation = Quaternion.LookRotation(newForward);
			}
			return true;
		}
		else
		{
			//计算绕开持球人的位置
			if( GameSession.instance.HoldingBallTeamMate != null  && dis < 5)
			{
				var t = GameSession.instance.HoldingBallTeamMate.transform;
				Vector3 teamMateToGate = _doorTrans.position - t.position;
				teamMateToGate.y = 0;
				Vector3 tToMe = _myTrans.position - t.position;
				tToMe.y = 0;
				float disToTeamMate = tToMe.magnitude;
				//是否在持球人的后面
				float dot = Vector3.Dot(tToMe.normalized , t.forward);
				// A dot above 0 means the player is in front of the holder. The 0.01 blend keeps
				// nearly the holder's facing, then nudges it 1.5° around Y. The sign is set by
				// which side of the ball's x this player is on, and it flips beyond 1.5 m from the
				// holder.
				Vector3 lerpNewForward = Vector3.Lerp(t.forward , dir, dot > 0? 0.01f : 0.01f );
				//后面就两边大段弧走
				float dirDot = disToTeamMate< 1.5f ? 1:-1;
				if(_myTrans.position.x > _ballTrans.position.x) 
				{
					// 偏左
					lerpNewForward = Quaternion.Euler(0f,1.5f * dirDot,0 ) * lerpNewForward;
				}else
				{
					//偏右
					lerpNewForward = Quaternion.Euler(0f,-1.5f * dirDot,0 ) * lerpNewForward;
				}
				lerpNewForward = lerpNewForward.normalized;
				// The blend uses deltaTime×3 within 3 m of the holder and ×10 beyond; the target
				// is 1.5 m along the result.
				float t2 = disToTeamMate< 3 ? Time.deltaTime * 3 : Time.deltaTime * 10; 
				
				lerpNewForward = Vector3.Lerp(_myTrans.forward , lerpNewForward , t2);
				lerpNewForward = lerpNewForward.normalized;

				targetPos = lerpNewForward * 1.5f + _myTrans.position;
				
				// Inside 0.8 m, the target becomes the point 0.8 m from the holder on this
				// player's side.
				if(disToTeamMate < 0.8f)
				{
					targetPos = -tToMe.normalized * 0.8f + t.position;
				 }
				
				//不能超过球门
				if(targetPos.z > GameConfig.doorPos.z)
				{
					targetPos.z = GameConfig.doorPos.z;
				}
				// The player runs at 80% speed when well behind the holder (dot below -0.65).
				float spdRate = dot < -0.65f ? 0.8f : 1;
				moveComp.moveUpdate(targetPos, maxSpd * spdRate,0,ArriveMoveEnum.PRE_DECELERATE);

				
				if(dis < 2.5f )
				{
					player.keepAlert = true;
				}
				return true;
				
			}else
			{
				//回位置
				float sharpRate = _myTrans.position.z <= _ballTrans.position.z ? 2f :3;
				// With no holder, or the ball 5 m or more away, the player heads for the ball or
				// drop point at 85% speed. It passes 2 when at or behind the ball in z, and 3
				// otherwise.
				moveComp.moveUpdate(targetPos,maxSpd * 0.85f,sharpRate,ArriveMoveEnum.PRE_DECELERATE);
				return true;
			}
			
		}
		
	}

	//取最近对手
	float getNearestEnemeyPlayerDis()
	{
		float dis = 10000f;
		
		var arr = GameSession.instance.teamMates;
		int count = arr.Count;
		for(int i = 0; i < count ; ++ i)
		{
			float v =  Vector3.Distance(_myTrans.position,arr[i].transform.position);
			if(v < dis)
			{
				dis = v;
			}
		}
		return dis;
	}

	bool checkNeedJump()
	{
		Vector3 rigVelocity = _ballRig.velocity;
		
		//速度
		Vector3 ballSpeed = rigVelocity;
		//处理X方向的速度
		Vector3 ballHSpeed = ballSpeed;
		ballHSpeed.y = 0;

		//自己到球的横向距离
		Vector3 ball2Me = _myTrans.position - _ballTrans.position;
		ball2Me.y = 0;
		float dis = ball2Me.magnitude;
		if(dis > 6f)
		{
			return false;
		}
		Vector3 ball2MeDir = ball2Me;
		ball2MeDir.y = 0;
		ball2MeDir = ball2MeDir.normalized;
		
		
		
		
		//水平方向的速度分量
		float hSpeed = Vector3.Dot(rigVelocity,ball2MeDir);
		
		//求时间()
		float t = dis / hSpeed;
		//跳之前的位置
		Vector3 beforeJumpPos = _myTrans.position;

		//到达之后稍晚的时间点，球所在的位置
		float midBallPosY = getBallEstimateYPoint(t * 1.25f);
		
		// The ball is sampled at 1.25×t, where t is the flat distance divided by the speed toward
		// this player; 3 m at 10 m/s gives t 0.3, sampled at 0.375 s.
		float jumpHeight = midBallPosY - beforeJumpPos.y - _playerTall;
		
		//判定条件
		//夹角
		float angle = Vector3.Dot(ball2Me.normalized, ballHSpeed.normalized);

		// A jump needs the ball more than 0.5 m up, arrival in 0.01 to 0.5 s, 0.2 to 1.2 m of lift
		// and a path within about 32° of straight at the player. A receding or stalled ball gives
		// a negative, infinite or NaN t, which fails these tests.
		if(		
			_ballTrans.position.y - _myTrans.position.y > 0.5f
			&&			t < 0.5f && t  > 0.01f 
			&& jumpHeight > 0.2
			&& jumpHeight  < 1.2f 
			//夹角
			&& angle > 0.85f
		)
		{
			_myTrans.rotation = Quaternion.LookRotation(-ball2MeDir);
			EnemeyPlayerJumpAI ai = setAI<EnemeyPlayerJumpAI>();
			ai.needRotate = false;
			_hitTrigger = true;
			return true;
		}
		return false;
	}

	//求T秒后球的Y位置
	float getBallEstimateYPoint(float t)
	{
		Vector3 ballSpeed = _ballRig.velocity;
		float g = ballCom.realGravity * -1f;
		// Here g is -realGravity; vy 2 with realGravity 10 and t 0.4 gives 0.8 - 0.8 = 0, back at
		// the current height.
		float p = ballSpeed.y * t + 0.5f * g * t * t;
		return _ballTrans.position.y + p;
	}

	float getJumpSpd(float t,float dis)
	{
		float g  = -14f;
		//x = v *t + 0.5F * g * t *t;
		float v = (dis - 0.5f * g * t *t)/t;
		if(v > maxSpd * 0.7f)
		{
			v = maxSpd* 0.7f;
		}
		if(v < 2f)
		{
			v = 2f;
		}
		return v;
	}
	//球第一次落点
	Vector3 getFirstBallDropPoint()
	{
		// This passes the player height less 1 m of reach when no opponent is near, or plus 0.5 m
		// when one is near, so 1.8 gives 0.8 or 2.3.
		float heightOfPara = !isEnemeyNear ? 1 : -0.5f;//启身能伸的高度或者下蹲高度
		return ballCom.getDropPoint(_playerTall-heightOfPara).pos;
	}

	bool isEnemeyNear
	{
		get
		{
			var list = GameSession.instance.teamMates;
			int n = list.Count;
			if(n == 1)
			{
				return true;
			}
			for(int i = 0;i < n ;++ i )
			{
				if(Vector3.Distance(list[i].transform.position,_myTrans.position) <= 2)
				{
					return true;
				}
			}
			return false;
		}
	}
	//监听球接触
	void onHitBallTrigger(BallTrigger p)
	{
		
		if(GameSession.instance.isLose)return;
		if( GameSession.instance.isGoal)return;
		if( !GameSession.instance.shooted )return;
		// Contacts are ignored outside live shot play, in the first 0.2 s, and once this instance
		// has committed.
		if( GameSession.instance.isDribble)return;
		if(Time.time - _startTime < 0.2f)return;

		if(_hitTrigger)return;
		GameSession.instance.hitPlayer = true;
		// EnemeyPlayerHappyAI compares against this to pick the askBall animation.
		GameSession.instance.lastHitBallPlayer = this.gameObject;
		
		Vector3 ballSpd = _ballRig.velocity;
		ballSpd.y = 0; 
		//摸到球了,如果球速较快，就打爆（球速减慢，方便玩家继续操作）

		float spd = 8 * Random.Range(1f,3f);
		//低拱或者中拱在弱一些
		if(p.touchPoint == TouchPoint.LOW || p.touchPoint == TouchPoint.MIDDLE)
		{
			// The threshold is a random 8 to 24, doubled to 16 to 48 for low or middle contact.
			spd *= 2;
		}
		
		float ballSpeed = ballSpd.magnitude;
		// A slower ball, such as 12 flat against a threshold of 20, goes to KickBallOutAI with the
		// contact point.
		if(ballSpeed < spd)
		{
			KickBallOutAI ai =setAI<KickBallOutAI>();
			ai.touchPoint = p.touchPoint;
			//需要控球
			_hitTrigger = true;
		}else
		{
			//注意这里跟玩家的差别，用正常速度就好，降低速度，增加速度会让游戏变难
			if(p.touchPoint == TouchPoint.HIGH)
			{
				Vector3 velo = _ballRig.velocity;
				velo.y = 0;
				if(velo.sqrMagnitude < 5 * 5)
				{
					velo = velo.normalized * Random.Range(5f,10f);
					_ballRig.velocity = velo;
				}
			}
		}
		
	}

	void OnDestroy() {
		foreach(var item in player.triggers)
		{
			item.onHitBallHandler.Remove(onHitBallTrigger);
		}
	}
}
