/*
 * Stages a volley. A fake ball is spawned at a random spot and aimed at the real ball's position,
 * while the player runs in on a linear tween lasting the level's ballComeTime. Physics is
 * suspended during the run. On arrival the player either dribbles or hands the ball to ShootAI,
 * which drives the shot.
 */
using DG.Tweening;
using UnityEngine;

public class RunToShootAI : BaseAI
{
	private float _startTime;
	private float ballComeTime;
	private Vector3 playerDir = Vector3.zero;
	public GameObject playerPrefab;

	private void Start()
	{
		GameSession.instance.isPlayingAni = true;
		LevelData dataByLevel = LevelManager.instance.getDataByLevel(GameSession.level);
		Vector3 toDoor = this._door.transform.position - this._ball.transform.position;
		toDoor.y = 0f;
		toDoor = toDoor.normalized;
		base.transform.position = this._ball.transform.position;
		Quaternion doorRot = Quaternion.LookRotation(toDoor);
		Quaternion spawnRot;
		// The yaw offset from the door direction is -130 to 30 degrees when ballPos.x > 0,
		// otherwise -30 to 130.
		if (dataByLevel.ballPos.x > 0f)
		{
			spawnRot = doorRot * Quaternion.Euler(0f, UnityEngine.Random.Range(-130f, 30f), 0f);
		}
		else
		{
			spawnRot = doorRot * Quaternion.Euler(0f, UnityEngine.Random.Range(-30f, 130f), 0f);
		}
		Vector3 ballFromDir = spawnRot * Vector3.forward;
		GameObject fakeBallPrefab = Resources.Load<GameObject>("prefabs/FakeMovingBall");
		GameObject fakeBall = UnityEngine.Object.Instantiate(fakeBallPrefab);
		fakeBall.GetComponent<FakeMovingBall>().targetPos = this._ball.transform.position;
		Vector3 position = base.transform.position + ballFromDir * UnityEngine.Random.Range(8f, 10f);
		// Spawn points within 5 units of the door in z are pushed sideways: the z part is dropped
		// and the distance is redrawn as 9 to 11.
		if (position.z > GameConfig.doorPos.z - 5f)
		{
			ballFromDir.z = 0f;
			position = base.transform.position + ballFromDir.normalized * UnityEngine.Random.Range(9f, 11f);
		}
		position.y = UnityEngine.Random.Range(1f, 3.5f);
		fakeBall.transform.position = position;
		this._startTime = Time.time;
		this.ballComeTime = dataByLevel.ballComeTime;
		this.playerDir = fakeBall.transform.position - base.transform.position;
		this.playerDir.y = 0f;
		GameSession.instance.isFirstBallReady = false;
		GameSession.instance.lastAction = (int)ActionType.Volley;
		this.initPlayer();
	}
	
	private void initPlayer()
	{
		Vector3 hitPos = base.transform.position;
		hitPos.y = 0f;
		base.GetComponent<BasePlayer>().disableAni = true;
		base.GetComponent<BasePlayer>().run();
		LevelData dataByLevel = LevelManager.instance.getDataByLevel(GameSession.level);
		// The approach side follows the sign of ballPos.x, since the random factor is never
		// negative; a zero draw or a zero x gives -1.
		Vector3 startDir = Vector3.back + new Vector3((UnityEngine.Random.Range(0f, 1.5f) * dataByLevel.ballPos.x > 0f) ? 1f : -1f, 0f, 0f);
		// Start distance is ballComeTime * 3.5, e.g. 2 s gives 7 units. The tween stops 0.5 from
		// the ball, so the run covers 6.5 units at constant speed.
		base.transform.position = hitPos + startDir.normalized * dataByLevel.ballComeTime * 3.5f;
		base.transform.rotation = Quaternion.LookRotation(hitPos - base.transform.position);
		base.transform.DOMove(hitPos + startDir.normalized * 0.5f, dataByLevel.ballComeTime, false).OnComplete(delegate
		{
			this.onArrive();
		}).SetEase(Ease.Linear);
		// Kinematic with the collider off, so physics cannot push the player off the tweened path;
		// onArrive restores both.
		base.GetComponent<Rigidbody>().isKinematic = true;
		base.GetComponent<Collider>().enabled = false;
	}
	
	private void onArrive()
	{
		base.GetComponent<Rigidbody>().isKinematic = false;
		base.GetComponent<Collider>().enabled = true;
		this.onHitBall();
	}

	private void onHitBall()
	{
		GameSession.instance.lastHitBallPlayer = base.gameObject;
		GameSession.instance.HoldingBallTeamMate = base.gameObject;
		GameSession.instance.reset();
		TouchPoint touchPoint = this.getTouchPoint();
		// The dribble branch sets shooted itself and sets maxDribbleNum to 2. Otherwise ShootAI
		// takes over, and the ball-get sound and effect follow 0.05 s later, with the effect
		// removed after 1.2 s.
		if (this.checkCanDribble(touchPoint))
		{
			GameSession.instance.shooted = true;
			DribbleAI dribbleAI = this.setAI<DribbleAI>();
			dribbleAI.maxDribbleNum = 2;
		}
		else
		{
			ShootAI shootAI = this.setAI<ShootAI>();
			shootAI.touchPoint = this.getTouchPoint();
			GameSession.instance.isFirstBallReady = true;
			GameSession.instance.getBallEffect = true;
			DelayCall.call(delegate(object p)
				{
					SoundManager.playSound(SoundManager.instance.getBall, 0f, 1f, 1);
					GameObject effectPrefab = Resources.Load<GameObject>("prefabs/GetBallEffect");
					GameObject effect = UnityEngine.Object.Instantiate(effectPrefab);
					effect.transform.position = this._ball.transform.position;
					UnityEngine.Object.Destroy(effect, 1.2f);
				}, 0.05f, null);
		}
	}
	
	private TouchPoint getTouchPoint()
	{
		float playerTall = base.GetComponent<CapsuleCollider>().bounds.size.y;
		float ballY = this._ball.transform.position.y;
		// Ball height over the player's collider height, e.g. a ball 0.9 above the feet on a 1.8
		// collider gives 0.5, a MIDDLE touch. Below 0.45 is LOW; 0.65 and up is HIGH.
		float heightRatio = (ballY - base.transform.position.y) / playerTall;
		if (heightRatio < 0.45f)
		{
			return TouchPoint.LOW;
		}
		if (heightRatio < 0.65f)
		{
			return TouchPoint.MIDDLE;
		}
		return TouchPoint.HIGH;
	}
	
	private bool checkCanDribble(TouchPoint p)
	{
		Transform myTrans = base.transform;
		Transform ballTrans = this._ball.transform;
		// Dribbling is refused with more than one teammate, when the player is above 0.22 or the
		// ball above 2.2, when the ball is over 0.6 behind in z, when facing 75 degrees or more
		// off +z, in academy mode, or when DribbleAI.mustShoot says so.
		if (GameSession.instance.teamMates.Count > 1)
		{
			return false;
		}
		if (myTrans.position.y > 0.22f)
		{
			return false;
		}
		if (ballTrans.position.y > 2.2f)
		{
			return false;
		}
		if (ballTrans.position.z + 0.6f < myTrans.position.z)
		{
			return false;
		}
		if (Mathf.Abs(Quaternion.Angle(myTrans.rotation, Quaternion.LookRotation(Vector3.forward))) >= 75f)
		{
			return false;
		}
		if (GameSession.mode == GameMode.ACADEMY)
		{
			return false;
		}
		if (DribbleAI.mustShoot(base.gameObject, base.transform.forward))
		{
			return false;
		}
		return true;
	}
	
	private void forceArrive()
	{
		this.onArrive();
	}
}
