/*
 * Sets up a volley. Start puts the player 0.5 units behind the ball on the line to the door. It
 * spawns a FakeMovingBall 8 to 10 units away, at a height of 1 to 3.5, aimed back at the real
 * ball, and flags the session as playing an animation. Update turns the player toward where the
 * fake ball appeared until the level's ballComeTime has passed. It then calls onHitBall once,
 * which makes this player the holder, switches to ShootAI with a touch point based on ball height,
 * and plays the sound and effect 0.03 seconds later.
 */
using UnityEngine;

public class DirectShootAI : BaseAI {

	private float _startTime;
	private float ballComeTime;
	private bool _shooting;

	private Vector3 playerDir = Vector3.zero;
	
	void Start(){

		GameSession.instance.isPlayingAni = true;

		var data = LevelManager.instance.getDataByLevel(GameSession.level);
		//计算球员的方向
		var dir = _door.transform.position - _ball.transform.position;
		dir.y = 0;
		dir = dir.normalized;
		transform.position = _ball.transform.position - dir * 0.5f;

		Quaternion rot = Quaternion.LookRotation(dir);
		// The random yaw is skewed: -130..30 degrees when the level's ball x is positive,
		// otherwise -30..130, so the fake ball mostly comes from one side.
		if(data.ballPos.x > 0){
			rot *= Quaternion.Euler(0f, Random.Range(-130f, 30f), 0f);
		}else{
			rot *= Quaternion.Euler(0f, Random.Range(-30f, 130f), 0f);
		}
		var targetDir = rot * Vector3.forward;

		var go = Resources.Load<GameObject>("prefabs/FakeMovingBall");
		var fakeBall = Instantiate(go);
		fakeBall.GetComponent<FakeMovingBall>().targetPos = _ball.transform.position;
		var toPos = transform.position + targetDir * Random.Range(8f, 10f);
		// If the spawn point falls within 5 units of the door's z, or beyond it, the z part of the
		// direction is dropped, so the ball comes in from the side.
		if(toPos.z > GameConfig.doorPos.z - 5f){
			targetDir.z = 0;
			toPos = transform.position + targetDir.normalized * Random.Range(8f, 10f);
		}
		toPos.y = Random.Range(1f, 3.5f);
		fakeBall.transform.position = toPos;
		_startTime = Time.time;
		ballComeTime = data.ballComeTime; 
		// Flattened so the player turns only about the vertical axis.
		playerDir = fakeBall.transform.position - transform.position;
		playerDir.y = 0;
		GameSession.instance.isFirstBallReady = false;
		GameSession.instance.lastAction = (int)ActionType.Volley;
	}

	// Update is called once per frame
	protected void Update () {
		// _shooting keeps onHitBall from running a second time.
		if(Time.time - _startTime >= ballComeTime && !_shooting){
			onHitBall();
			_shooting = true;
		}else{
			torwarsBall();
		}
	}

	void torwarsBall(){
		transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(playerDir), Time.deltaTime * 10f);
	}

	void onHitBall(){
		GameSession.instance.lastHitBallPlayer = this.gameObject;
		GameSession.instance.HoldingBallTeamMate = this.gameObject;
		var com = setAI<ShootAI>();
		com.isRunning = false;
		com.touchPoint = getTouchPoint();
		GameSession.instance.reset();
		GameSession.instance.isFirstBallReady = true;
		DelayCall.call((p)=>{
			SoundManager.playSound(SoundManager.instance.getBall, 0f, 1f, 1f);
			var go = Resources.Load<GameObject>("prefabs/GetBallEffect");
			var effect = GameObject.Instantiate(go);
			effect.transform.position = _ball.transform.position;
			GameObject.Destroy(effect, 1.2f);
			GameSession.instance.getBallEffect = true;
		}, 0.03f);
	}

	/// <summary>
	/// Rate is the ball's height over the collider's height. For example, 0.6 / 1.8 = 0.33, which
	/// gives MIDDLE; below 0.25 is LOW, and 0.5 or more is HIGH.
	/// </summary>
	TouchPoint getTouchPoint(){
		float tall = GetComponent<CapsuleCollider>().bounds.size.y;
		float ballTall = _ball.transform.position.y;
		float rate = ballTall / tall;
		if(rate < 0.25f)
			return TouchPoint.LOW;
		if(rate < 0.5f){
			return TouchPoint.MIDDLE;
		}
		return TouchPoint.HIGH;
	}
}
