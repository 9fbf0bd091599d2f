/*
 * A ShootAI variant with a run-up dribble before the shot. Start makes this player the holder and
 * marks a dribble. initPlayerPos places the player 4 units from the ball at a random angle, and
 * runToBall lerps the player to 0.65 units from the ball over 0.8 seconds. At the same time, a
 * FakeDribblingBall set to update the real ball travels from the player's feet to the ball in the
 * same 0.8 seconds. OnReachBall then plays the dribble animation, sets isFirstBallReady and clears
 * isDribble.
 */
using UnityEngine;
using System.Collections;

public class DribbleKickAI : ShootAI {

	GameObject fakeBall;
	Vector3 _targetPos;
	Vector3 _startPos;
	float duration = 0.8f;
	Vector3 shootDir = new Vector3(0f, 0f, -1f);

	protected override void Start() {
		base.Start();
		GameSession.instance.lastHitBallPlayer = this.gameObject;
		GameSession.instance.HoldingBallTeamMate = this.gameObject;
		GameSession.instance.isDribble = true;
		
		GameSession.instance.lastAction = (int)ActionType.Dribble;

		shootDir = -(_door.transform.position - _ball.transform.position);
		shootDir.y = 0f;
		initPlayerPos();
		// Stays false until OnReachBall at the end of the run-up.
		GameSession.instance.isFirstBallReady = false;
		StartCoroutine(runToBall());

		initFakeBall();
		_ani.playAni("slow_run", true);
		GetComponent<BasePlayer>().disableAni = true;
	}

	void initFakeBall(){
		var go = Resources.Load<GameObject>("prefabs/FakeDribblingBall");
		fakeBall = Instantiate(go);
		fakeBall.GetComponent<FakeDribblingBall>().targetPos = _ball.transform.position;
		fakeBall.GetComponent<FakeDribblingBall>().time = duration;
		fakeBall.GetComponent<FakeDribblingBall>().updateRealBallPos = true;
		var pos = transform.position;
		pos.y = Random.Range(0f, 0.7f);
		fakeBall.transform.position = pos;
	}

	IEnumerator runToBall(){
		float time = Time.time;
		bool needBreak = false;
		while(true){
			float progress = (Time.time - time) / duration;
			if(progress >= 1){
				progress = 1;
				needBreak = true;
			}
			transform.position = Vector3.Lerp(_startPos, _targetPos, progress);
			if(needBreak){
				OnReachBall();
				yield break;
			}
			yield return null;
		}
	}

	void OnReachBall(){
		_ani.playAni("dribble");
		GameSession.instance.isFirstBallReady = true;
		if(GameSession.instance != null)
        {
            GameSession.instance.isDribble = false;
        }
	}

	protected override void setBallPos(){
	
	}

	protected override string getShootAniName(){
		if(isCurveShoot)
		{
			return "shoot_free";
		}
		else
		{
			return "shoot_low";
		}
	}

	/// <summary>
	/// A curved shot needs an off-centre touch (|x| of at least 0.2) and more than 30% power. For
	/// example, x 0.25 at power 0.5 plays shoot_free, while power of exactly 0.3 plays shoot_low.
	/// </summary>
	bool isCurveShoot{
		get{
			return Mathf.Abs(GameSession.instance.touchPoint.x) >= 0.2f && GameSession.instance.powerPercent > 0.3f;
		}
	}

	void initPlayerPos(){
		// If the ball is left of the door, the approach angle is 0 to 90 degrees from back, and
		// the "body/dribble" child is mirrored on x. Otherwise the angle is -90 to 0 degrees.
		bool isLeft = _ball.transform.position.x < _door.transform.position.x;
		Vector3 dir;
		if(isLeft){
			dir = Quaternion.Euler(new Vector3(0f, 45f + Random.Range(-45f, 45f), 0f)) * Vector3.back;
			transform.Find("body/dribble").localScale = new Vector3(-1f, 1f, 1f);
		}else{
			dir = Quaternion.Euler(new Vector3(0f, -45f + Random.Range(-45f, 45f), 0f)) * Vector3.back;
			transform.Find("body/dribble").localScale = new Vector3(1f, 1f, 1f);
		}
		// Start and end points lie on the same ray from the ball, so the player runs 3.35 units in
		// 0.8 seconds (about 4.2 units/s) while facing the ball.
		_targetPos = _ball.transform.position + dir* 0.65f;
		_targetPos.y = 0f;
		var pos = _ball.transform.position + dir * 4f;
		pos.y = 0f;
		_startPos = pos;
		transform.position = pos;
		transform.rotation = Quaternion.LookRotation(-dir);
	}

	public override void shoot(){
		// The body becomes non-kinematic before the base shot, and its velocity of 3 along the
		// session's shootDir is set after base.shoot returns.
		GetComponent<Rigidbody>().isKinematic = false;
		GameSession.instance.lastHitBallPlayer = this.gameObject;
		_shooting = true;
		base.shoot();
 		GetComponent<Rigidbody>().velocity = GameSession.instance.shootDir.normalized * 3f;
	}

	protected override void OnDestroy() {
		base.OnDestroy();
	}

}
