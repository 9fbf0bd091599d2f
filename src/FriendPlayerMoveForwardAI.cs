/*
 * Runs a friendly player in a straight line toward the goal, then hands control back to
 * FriendPlayerAI through resetAI with reactTime set to 0. Start picks the run direction by yawing
 * the goal direction, places the player behind its path, and skips the run if that start point is
 * near the camera's side edge. LateUpdate freezes the run until the shot state allows it. It then
 * advances the player each frame and ends the run on nearing the goal, a goal, a loss, a hit, or
 * reaching the ball first after the shot.
 */
using UnityEngine;

public class FriendPlayerMoveForwardAI : BaseAI {

	private Vector3 _moveDir;
	private float _moveSpd = 5;
	public Vector3 posRatio;
	private bool isCornorCam;

	void Start () {
		Vector3 dir = _door.transform.position - transform.position;
		dir.y = 0;
		// The random yaw is positive when the player's x is below the ball's x and negative
		// otherwise.
		if(transform.position.x < _ball.transform.position.x)
			dir = Quaternion.Euler(0,Random.Range(5f,25f),0) * dir;
		else
			dir = Quaternion.Euler(0,Random.Range(-25f,-5f),0) * dir;
		
		_moveDir = dir.normalized;

		float 透视 = 1; 
		_moveSpd = GetComponent<BasePlayer>().maxSpd * 0.80f;
		
		// The player starts one second of running behind its path: with maxSpd 10, speed is 8 and
		// it is moved back 8 units.
		Vector3 targetPos = transform.position - _moveDir * 透视 * _moveSpd;
		
		Camera refCam = InitScene.instance.enableCam.GetComponent<Camera>();
		Vector3 viewportDir = refCam.WorldToViewportPoint(targetPos);
		// A start point within 1% of the left or right viewport edge cancels the run.
		if(viewportDir.x > 0.99f || viewportDir.x < 0.01f)
		{
			resetAI();
			return;
		}
		
		isCornorCam = InitScene.instance.enableCam is CornorCam;
		
		transform.position = targetPos;
		transform.rotation = Quaternion.LookRotation(_moveDir);
		
		GetComponent<BasePlayer>().disableAni = true;
		_ani.playAni("run",true);
	}
	
	void LateUpdate () {
		// shoot前等足球动
		if(!GameSession.instance.shooted && GameSession.instance.isFirstBallReady && !GameSession.instance.touchedBigBall)
		{
			// Returning here also stops movement, so the player holds still with the ball.
			_ani.paused = true;
			return;
		}
		
		_ani.paused = false;

		Transform t = transform;
		t.position += _moveDir * Time.deltaTime * _moveSpd;
		
		if(t.position.z >= GameConfig.doorPos.z - 5)
		{
			// Giving the rigidbody the run velocity lets physics carry the player on after the AI
			// switch.
			GetComponent<Rigidbody>().velocity = transform.forward * _moveSpd ;
			resetAI();
			return;
		}
		
		if(GameSession.instance.isGoal)
		{
			resetAI();
			return;
		}
		
		if(GameSession.instance.isLose)
		{
			GetComponent<Rigidbody>().velocity = transform.forward * _moveSpd ;
			resetAI();
			return;
		}
		
		if(GameSession.instance.hitSomthing)
		{
			resetAI();
			return;
		}
		
		Vector3 dir = _ball.transform.position - t.position;
		dir.y = 0;
		// Reach distance is 4, or 8 when the ball is further along z; CornorCam scales it by 0.7,
		// so 8 becomes 5.6.
		float qiu = 4;

		if(_ball.transform.position.z > t.position.z){
			qiu = 8;
		}

		if(isCornorCam)
			qiu *=0.7f;
		
		if(dir.magnitude < qiu && isMostNearBallDir && GameSession.instance.shooted)
		{
			GetComponent<Rigidbody>().velocity = transform.forward * _moveSpd ;
			resetAI();
		}
	}
	
	void resetAI()
	{		
		FriendPlayerAI ai = setAI<FriendPlayerAI>();
		ai.reactTime = 0;
	}
	
	bool isMostNearBallDir
	{
		get{
			if(GameSession.instance.teamMates.Count > 0 
			   && GameStatus.instance.getNearBallFriendOrder(gameObject) == 0)
			   return true;
			return false;	
		}	
	}
}
