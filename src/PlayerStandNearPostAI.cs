/*
 * Keeps an opponent near the post turned toward the ball until it should rejoin play as
 * EnemeyPlayerAI. Before the shot it does nothing. Once a goal, loss or hold is flagged, it
 * switches to a sad or happy reaction.
 */
using UnityEngine;

class PlayerStandNearPostAI : BaseAI
{
	private Transform _myTrams;
	private Transform _ballTrans;
	private PlayerMove _moveComp;
	private float passedTime = 0.0f;
	
	private void Start()
	{
		this._myTrams = base.transform;
		this._ballTrans = this._ball.transform;
		this._moveComp = base.GetComponent<PlayerMove>();
	}
	
	private void Update()
	{
		if (this.checkIsGamePaused())
		{
			return;
		}
		if (this.checkIsGameEnd())
		{
			return;
		}
		
        this._moveComp.looAtTarget(_ballTrans.position, 4.0f);
		
		if (this.checkNeedResetAI())
		{
			EnemeyPlayerAI ai = this.setAI<EnemeyPlayerAI>();
			ai.reactTime = 0f;
		}
		else
		{
			this.passedTime += Time.deltaTime;
		}
	}
	
	private bool checkIsGamePaused()
	{
		if (!GameSession.instance.shooted)
		{
			return true;
		}
		return false;
	}
	
	private bool checkIsGameEnd()
	{
		if (GameSession.instance.isGoal)
		{
			this.setAI<EnemeyPlayerSadAI>();
			return true;
		}
		if (GameSession.instance.isLose || GameSession.instance.holded)
		{
			this.setAI<EnemeyPlayerHappyAI>();
			return true;
		}
		return false;
	}
	
	private bool checkNeedResetAI()
	{
		// Hands over after 1.5 s of time counted since the shot, or as soon as the ball is within
		// 6 units. For example, a ball 5 units away switches at once, while one 8 units away waits
		// the full time.
		if (this.passedTime >= 1.5f || Vector3.Distance(_myTrams.position, _ballTrans.position) < 6.0f)
		{
			return true;
		}
		return false;
	}
}
