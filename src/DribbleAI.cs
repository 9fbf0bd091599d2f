/*
 * Runs a dribble as a chain of touches. Awake raises isDribble. Start picks a direction: a shoot
 * lane from DribbleDirFinder when blockShoot holds, otherwise setDribbleDir. Each nextDribble
 * spawns a fresh FakeDribblingBall 5.5 units ahead and starts runToBall, which lerps the player to
 * 0.7 units short of that ball over duration. At the end, OnReachBall does one of three things: it
 * switches to the sad AI on a loss or offside, hands over to ShootAI, or starts another touch. The
 * static tests mustShoot and blockShoot share dribbleDis with the touches.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DribbleAI : BaseAI {

	public int maxDribbleNum = 2;

	private GameObject _keeper;

	private Vector3 dribbleDir = new Vector3(0f, 0f, -1f);
	private float _playerTall;
	private GameObject fakeBallPrefab;
	private GameObject fakeBall;
	private int dribbleNum;
	private Vector3 _playerTargetPos;
	private Coroutine _cor;
	private Vector3 _targetPos;
	private Vector3 _startPos;

	/// <summary>
	/// One touch covers this distance; mustShoot also uses it for its 6-unit look-ahead and 11-unit
	/// enemy range.
	/// </summary>
	static float dribbleDis = 5.5f;
	/// <summary>
	/// Fraction from 0 to 1 of the current touch, updated by runToBall.
	/// </summary>
	public float dribbleProgress = 0f;

	bool _isRunning;

	protected override void Awake(){
		base.Awake();
		GameSession.instance.isDribble = true;
	}

	void Start () {
		_keeper = GameObject.FindGameObjectWithTag("keeper");

		if(GameSession.instance.isPlayerNotShooted){
			maxDribbleNum = 1;
		}
		_playerTall = GetComponent<CapsuleCollider>().bounds.size.y;
		fakeBallPrefab = Resources.Load<GameObject>("prefabs/FakeDribblingBall");
		GetComponent<BasePlayer>().disableAni = true;
		_ani.playAni("slow_run", true);
		_isRunning = true;
		if (blockShoot(gameObject))
		{
			setDribbleDirForShoot();
		}
		else 
		{
			setDribbleDir();
		}
		nextDribble();

		SoundManager.playSound(SoundManager.instance.dribble, 0f, 0.38f, 1f);

		GameSession.instance.lastAction = (int)ActionType.Dribble;
	}

	void setDribbleDir() {
		var inDoorLine = transform.position.x < GameConfig.doorPos.x + 2.6f && transform.position.x > GameConfig.doorPos.x - 2.6f;
		// The first touch keeps the current facing. Later touches aim at the door centre, or, when
		// the player is more than 3.9 units outside the door's x, at the point 3.9 units to that
		// side.
		if (dribbleNum == 0)
		{
			dribbleDir = transform.forward;
		}
		else 
		{
			var targetPos = _door.transform.position;
			if(transform.position.x < GameConfig.doorPos.x - 3.9f){
				targetPos = _door.transform.position - Vector3.right * 7.8f * 0.5f;
			}
			if(transform.position.x > GameConfig.doorPos.x + 3.9f){
				targetPos = _door.transform.position + Vector3.right * 7.8f * 0.5f;
			}
			dribbleDir = targetPos - transform.position;
			dribbleDir.y = 0f;
			dribbleDir = dribbleDir.normalized;			
		}
		dribbleDir.y = 0;
		dribbleDir = dribbleDir.normalized;

		//不能突然拐弯
		float maxAngle = 13f;
		// Limits each turn to about 13 degrees. For example, a 39-degree change gives a rate of
		// 1/3, so the direction moves a third of the way. An angle of 0 gives an infinite rate,
		// which is clamped to 1.
		float roateAngle = Mathf.Abs(Vector3.Angle(dribbleDir, transform.forward));
		float rate = maxAngle / roateAngle;
		if(rate > 1)
			rate = 1;
		dribbleDir = Vector3.Lerp(transform.forward, dribbleDir, rate);
		dribbleDir = dribbleDir.normalized;
	}

	void setDribbleDirForShoot()
	{
		// Taking a shoot lane allows only this one touch.
		maxDribbleNum = 1;
		// Uses the first direction found; if none is found, it dribbles straight at the door.
		var targetDir = new DribbleDirFinder().find(transform, GameConfig.doorPos, GameSession.instance.teamMates, dribbleDis, 90f);
		if(targetDir.Count > 0){
			dribbleDir = targetDir[0];
			dribbleDir.y = 0f;
			dribbleDir = dribbleDir.normalized;
		}else{
			dribbleDir = GameConfig.doorPos - transform.position;
			dribbleDir.y = 0f;
			dribbleDir = dribbleDir.normalized;
		}
	}

	/// <summary>
	/// dribbleNum is increased before the coroutine starts, so the first touch reads 1 and takes
	/// 0.88 seconds; later touches take 1.0.
	/// </summary>
	float duration{
		get{
			if(dribbleNum <= 1){
				return 0.88f;
			}else{
				return 1.0f;
			}
		}
	}

	/// <summary>
	/// Stops any running coroutine so that only one moves the player. _startPos keeps its height,
	/// while the ball target is flattened to the ground.
	/// </summary>
	void nextDribble(){
		dribbleNum ++;
		_startPos = transform.position;
		var startPos = _startPos;
		startPos.y = 0f;
		initFakeBall();
		_targetPos = startPos + dribbleDir * dribbleDis;
		_playerTargetPos = startPos + dribbleDir * (dribbleDis - 0.7f);
		fakeBall.GetComponent<FakeDribblingBall>().targetPos = _targetPos;
		fakeBall.GetComponent<FakeDribblingBall>().time = duration;
		if(_cor != null)
			StopCoroutine(_cor);
		_cor = StartCoroutine(runToBall());
	}

	void initFakeBall(){
		if(fakeBall != null)
			Destroy(fakeBall);
		fakeBall = Instantiate(fakeBallPrefab);
		fakeBall.transform.position = _ball.transform.position;
	}

	IEnumerator runToBall(){
		float time = Time.time;
		bool needBreak = false;
		while(true){
			// Clamping to 1 makes the last frame land exactly on _playerTargetPos; height is left
			// to physics.
			float progress = (Time.time - time) / duration;
			if(progress >= 1){
				progress = 1;
				needBreak = true;
			}
			dribbleProgress = progress;
			var nowPos = Vector3.Lerp(_startPos, _playerTargetPos, progress);
			nowPos.y = transform.position.y;
			transform.position = nowPos;
			if(needBreak){
				// After the final placement it waits for the end of the frame before OnReachBall
				// decides what comes next.
				yield return new WaitForEndOfFrame();
				OnReachBall();
				yield break;
			}
			rotateToBall();
			switchAni();
			yield return null;
		}
	}

	void switchAni(){
		var comp = GetComponent<APlayer>();
		// Animations change only when the grounded state flips, not on every frame.
		if(comp.ground){
			if(!_isRunning){
				_ani.playAni("slow_run", true);
			}
			_isRunning = true;
		}else{
			if(_isRunning){
				_ani.playAni("stopBall_tall");
			}
			_isRunning = false;
		}
	}

	void OnReachBall(){
		if(GameSession.instance.isLose || GameSession.instance.offside){
			GetComponent<BasePlayer>().disableAni = false;
			if(GameSession.instance != null){
            	GameSession.instance.isDribble = false;
			}
			setAI<FriendPlayerSadAI>();
		}
		else
		{
			bool nomal = false;
			
			// If the touch just finished pointed more than about 49 degrees off +Z (a dot product
			// below 0.65), the next step is a shot.
			if(dribbleNum >= 1)
			{
				if (Vector3.Dot(Vector3.forward, dribbleDir.normalized) < 0.65f) {
					nomal = true;
				}
			}

			setDribbleDir();

			// Tests the newly chosen direction, so a touch that would trigger a must-shoot
			// condition becomes a shot instead.
			if(mustShoot(gameObject, dribbleDir) || dribbleNum >= maxDribbleNum || nomal)
			{
				goShootState();
			}
			else {
				nextDribble();
			}
		}
	}

	void goShootState(){
		var com = setAI<ShootAI>();
		com.needSetBallPos = false;
		com.touchPoint = TouchPoint.LOW;
		GameSession.instance.reset();
		// The touch point is LOW, so usingHead is false here.
		GameSession.instance.usingHead = com.touchPoint == TouchPoint.TOP;
		GameSession.instance.isFirstBallReady = true;
		if(GameSession.instance != null){
            GameSession.instance.isDribble = false;
		}
	}

    /// <summary>
    /// Returns true on the first condition that holds. These are: within 15 units of the door or 9
    /// in z; the spot 6 units ahead is off camera; the keeper is within 6 units, or that spot is
    /// within 9 z of the door or 6 units of the keeper; the keeper is within 5 in z; the direction
    /// is more than 50 degrees off +Z; or an enemy is inside a 38-degree cone within 11 units.
    /// Otherwise it returns false.
    /// </summary>
    public static bool mustShoot(GameObject player, Vector3 dir) 
	{
		Vector3 myPos = player.transform.position;
		
		#region 射门条件

		//距离足够近
		if (Vector3.Distance(GameConfig.doorPos, myPos) < 15f || Mathf.Abs(GameConfig.doorPos.z - myPos.z) < 9f)
			return true;

		Vector3 dribPos = player.transform.position + dir.normalized * (dribbleDis + 0.5f);

		if(CheckIsGameOver.instance.isBallOutOfCamera(dribPos))
			return true;
		//被门将看到了，就不要带球了
		//脚下只是门将
		GameObject keeper = GameObject.FindGameObjectWithTag("keeper");
		if (keeper != null)
		{
			//前面化球的距离太近了
			if(Vector3.Distance(keeper.transform.position, myPos) < 6f){
				return true;
			}
			if (Mathf.Abs(GameConfig.doorPos.z - dribPos.z) < 9f || Vector3.Distance(dribPos, keeper.transform.position) < 6f)
				return true;

			if(Mathf.Abs(keeper.transform.position.z - myPos.z) < 5f)
				return true;
		}
	    
	    if(Vector3.Angle(dir, Vector3.forward) > 50f){
	    	return true;
	    }
		//前面有对手
		GameObject find = GameSession.instance.enemeys.Find((p) => {
			var pos = p.transform.position;
			var toDir = (pos - myPos).normalized;
			var angle = Vector3.Angle(toDir, dir);
			if(Mathf.Abs(angle) < 38f && Vector3.Distance(pos, myPos) <= dribbleDis * 2){
				return true;
			}
			return false;
		});
		if(find != null)
		{
			return true;
		}
		#endregion
		return false;
    }

    /// <summary>
    /// Returns false when the keeper is within 9 units or within 5 in z. Otherwise it returns true
    /// if any enemy within 80 degrees of the flat door direction is closer than 1.85 units.
    /// </summary>
    public static bool blockShoot(GameObject player)
    {
		Vector3 myPos = player.transform.position;
		
		//脚下只是门将
		GameObject keeper = GameObject.FindGameObjectWithTag("keeper");
		if (keeper != null)
		{
			if(Vector3.Distance(keeper.transform.position, myPos) < 9f){
				return false;
			}
			if(Mathf.Abs(keeper.transform.position.z - myPos.z) < 5f)
				return false;
		}

		Vector3 doorDir = GameConfig.doorPos - player.transform.position;
		doorDir.y = 0;
		for (int i = 0; i < GameSession.instance.enemeys.Count; i++) {
			var item = GameSession.instance.enemeys[i];
			var val = item.transform.position - player.transform.position;
			val.y = 0;
			var angle = Vector3.Angle(val, doorDir);
			if(Mathf.Abs(angle) < 80f)
            {
				var dis = val.magnitude;
				if(dis < 1.85f) return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Turns gradually at deltaTime*5 per frame; pitch and roll are zeroed so that physics cannot
	/// tilt the player.
	/// </summary>
	void rotateToBall(){
		var dir = dribbleDir;
		dir.y = 0f;
		var toRot = Quaternion.LookRotation(dir);
		var targetRot = Quaternion.Lerp(transform.rotation, toRot, Time.deltaTime * 5f);
		var targetAngle = targetRot.eulerAngles;
		//强制物理不旋转
		targetAngle.x = targetAngle.z = 0f;
		transform.rotation = Quaternion.Euler(targetAngle);
	}

	void OnDestroy(){
	}
}
