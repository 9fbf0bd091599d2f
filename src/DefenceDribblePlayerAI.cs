/*
 * Defends against a dribble. Each frame, Update first checks for a pause (no shot yet), then for
 * the end of play, then for nearness to the door. The first check that applies switches to another
 * AI and ends the frame. If none applies, chasePlayer moves the defender with PlayerMove, at
 * rotateSpd 25 and the player's own maxSpd, both cached in Start.
 */
using UnityEngine;

public class DefenceDribblePlayerAI : BaseAI {

	private Ball ballCom;
	private Rigidbody _rig;
	private Transform _ballTrans;
	private Transform _myTrans;
	private Transform _doorTrans;

	private float _playerTall;
	private BasePlayer player;
	private Rigidbody _ballRig;

	LevelData levelData;
	private PlayerMove moveComp;
	float maxSpd = 3f;

	// Use this for initialization
	void Start () {
		
		moveComp = GetComponent<PlayerMove>();
		moveComp.rotateSpd = 25f;
		_myTrans = transform;
		_doorTrans = _door.transform;
		_ballTrans = _ball.transform;
		_ballRig = _ball.GetComponent<Rigidbody>();
		player = GetComponent<BasePlayer>();
		_playerTall = GetComponent<Collider>().bounds.size.y;

		maxSpd = player.maxSpd;

		player.disableAni = false;

		_rig = GetComponent<Rigidbody>();
	}
	
	// Update is called once per frame
	void Update () {
		if (checkIsGamePaused()) 
			return;
		if (checkIsGameEnd()) 
			return;
		if (checkToCloseDoor())
			return;
		chasePlayer();
	}

	bool checkToCloseDoor(){
		// Within 5 units of the door's z, or past it, the defender hands over to EnemeyPlayerAI.
		if(_myTrans.position.z > GameConfig.doorPos.z - 5f){
			setAI<EnemeyPlayerAI>();
			return true;
		}
		return false;
	}
	
	bool checkIsGamePaused ()
	{
		if (!GameSession.instance.shooted) {
			setAI<EnemeyPlayerWaitAI>();
			return true;
		}
		return false;
	}

    bool checkIsGameEnd ()
    {
    	// A goal is checked first, so if the goal and lose flags are both set, the sad reaction
    	// wins.
    	if (GameSession.instance.isGoal) {
			setAI<EnemeyPlayerSadAI>();
			return true;
    	}
		if (GameSession.instance.isLose || GameSession.instance.holded) {
			setAI<EnemeyPlayerHappyAI>();
			return true;
		}
		return false;
    }

    /// <summary>
    /// Turns the defender to match the holder's facing rather than to head at the holder. Each
    /// frame it blends its own forward toward that facing by deltaTime*3 (about 5% at 60 fps) and
    /// moves toward a point 1.5 units along the blend.
    /// </summary>
    private void chasePlayer()
    {

		if(GameSession.instance.HoldingBallTeamMate == null) 
            return;

		var follow = GameSession.instance.HoldingBallTeamMate.transform;
		var dir = follow.forward;
		Vector3 lastMove = dir;
		lastMove = lastMove.normalized;
		lastMove = Vector3.Lerp(_myTrans.forward, lastMove, Time.deltaTime * 3f);
		var toPos = lastMove.normalized * 1.5f + _myTrans.position;

		moveComp.moveUpdate(toPos, maxSpd, 0f, ArriveMoveEnum.IMMDIATELY_STOP, false);
    }
	
}
