/*
 * Runs a player's kick. Start freezes player and ball and pins the ball to the hold point for the
 * touch height. A call to shoot starts the animation and, after a short delay, tells the ball's
 * Shoot component to fire. When the animation ends the player recovers, getting up first after
 * shoot_daogua. Outside academy mode, control passes to PenaltyShootedAI or FriendPlayerAI 0.8 s
 * after resumeState. Subclasses can override the timing, naming and placement hooks.
 */
using UnityEngine;

public class ShootAI : BaseAI
{
	public bool isRunning = true;
	public TouchPoint touchPoint = TouchPoint.LOW;
	public bool needSetBallPos = true;
	/// <summary>
	/// Set in OnDestroy; delayed and animation callbacks check it, so they do nothing once the
	/// component is gone.
	/// </summary>
	private bool _destroyed;
	private Quaternion _orgRotation;
	protected bool _shooting;
	/// <summary>
	/// Goal and loss checks stay off until resumeState, so the kick animation finishes before the
	/// AI is swapped.
	/// </summary>
	private bool _stateResumed;

	protected virtual void Start()
	{
		GameSession.instance.HoldingBallTeamMate = base.gameObject;
		this._orgRotation = base.transform.rotation;
        _ani.paused = true;
		this.goShootState();
	}
	
	protected void checkIsGoalOrLose()
	{
		if (!this._stateResumed)
		{
			return;
		}
		// A goal or loss switches to FriendPlayerAI; a cleared shot flag switches to
		// FriendPlayerWaitAI.
		if (GameSession.instance.isGoal || GameSession.instance.isLose)
		{
			this.setAI<FriendPlayerAI>();
		}
		if (!GameSession.instance.shooted)
		{
			this.setAI<FriendPlayerWaitAI>();
		}
	}
	
	protected virtual void Update()
	{
		this.checkIsGoalOrLose();
	}
	
	protected virtual void goShootState()
	{
		GameSession.instance.lastHitBallPlayer = base.gameObject;
		this._ball.GetComponent<Rigidbody>().isKinematic = true;
		this._ball.GetComponent<Collider>().enabled = false;
		base.GetComponent<BasePlayer>().toogleBallTriggers(false);
		base.GetComponent<Rigidbody>().isKinematic = true;
		base.GetComponent<Rigidbody>().velocity = Vector3.zero;
		// When needSetBallPos is false, the ball is left where it is and no stop animation is
		// played.
		if (this.needSetBallPos)
		{
			base.GetComponent<BasePlayer>().stopBall(this.touchPoint, Quaternion.LookRotation(base.transform.forward));
			this.setBallPos();
		}
	}
	
	protected virtual void setBallPos()
	{
		Vector3 holdPos = this._ball.transform.position;
		if (this.touchPoint == TouchPoint.LOW)
		{
			holdPos = base.transform.Find("body/stopBall_low/holdPoint").transform.position;
		}
		else if (this.touchPoint == TouchPoint.MIDDLE)
		{
			holdPos = base.transform.Find("body/stopBall_middle/holdPoint").transform.position;
		}
		else if (this.touchPoint == TouchPoint.HIGH)
		{
			holdPos = base.transform.Find("body/stopBall_tall/holdPoint").transform.position;
		}
		else if (this.touchPoint == TouchPoint.TOP)
		{
			holdPos = base.transform.Find("body/stopBall_top/holdPoint").transform.position;
		}
		// Only x and z move to the hold point, so the ball keeps its height. A touch point
		// matching no branch leaves the ball in place.
		Vector3 position = this._ball.transform.position;
		position.x = holdPos.x;
		position.z = holdPos.z;
		this._ball.transform.position = position;
	}
	
	public virtual void shoot()
	{
		base.GetComponent<Rigidbody>().isKinematic = false;
		base.transform.rotation = Quaternion.LookRotation(GameSession.instance.shootDir);
		// The ball is launched getShootTime seconds later, 0.15 for a curve shot and 0.1
		// otherwise, and stays kinematic with its collider off until then.
		base.Invoke("realShoot", this.getShootTime());
		GameSession.instance.lastHitBallPlayer = base.gameObject;
		this.showShootAni();
		this._shooting = true;
		this._ball.GetComponent<Rigidbody>().isKinematic = true;
		this._ball.GetComponent<Collider>().enabled = false;
		GameSession.instance.shooted = true;
		GameSession.instance.shooting = true;
	}
	
	protected virtual float getShootTime()
	{
		if (this.isCurveShoot)
		{
			return 0.15f;
		}
		return 0.1f;
	}
	
	private void realShoot()
	{
		if (this._destroyed)
		{
			return;
		}
		this._ball.GetComponent<Shoot>().realShoot(this.getShootAniName() == "shoot_top");
		GameSession.instance.isPlayerNotShooted = false;
		GameSession.instance.shooting = false;
	}
	
	public void showShootAni()
	{   
        BasePlayer player = base.GetComponent<BasePlayer>();
        
        float x_scale = this.getShootAniScaleX();
        Vector3 aniScale = new Vector3(x_scale, 1, 1);
        base.transform.Find("body/" + this.getShootAniName()).transform.localScale = aniScale;
        
        this._ani.playAni(this.getShootAniName(), false, delegate{
			if (!this._destroyed)
			{
				if (this._ani.currentAniName == "shoot_tall")
				{
					base.Invoke("resumeState", this.getResumeTime());
				}
                else if(this._ani.currentAniName != "shoot_daogua")
                {
                    player.disableAni = false;
					player.stand();
					Vector3 forward = base.transform.forward;
					Vector3 orgForward = (this._orgRotation * Vector3.forward).normalized;
					if (this.isRunning)
					{
						// Keeps running at 3.8, heading 80% along the current facing and 20% along
						// the facing saved in Start.
						player.GetComponent<Rigidbody>().velocity = Vector3.Lerp(forward, orgForward, 0.2f).normalized * 3.8f;
					}
					base.Invoke("resumeState", this.getResumeTime());
				}
				else
				{
					base.Invoke("getup", this.getResumeTime());
				}
				if (this._ani.currentAniName != "shoot_daogua" && this._ani.currentAniName != "shoot_tall")
				{
					// Spin rate is the angle from the starting rotation times 100, e.g. 10 degrees
					// gives 1000 around +y.
					player.GetComponent<Rigidbody>().angularVelocity = new Vector3(0, Quaternion.Angle(player.transform.rotation, this._orgRotation) * 100f, 0);
				}
			}
		});
		if (!this._destroyed)
		{
			player.disableAni = true;
		}
	}
	
	private void getup()
	{
		if (this._destroyed)
		{
			return;
		}
		this._ani.playAni("getup", false, delegate
			{
				this.resumeState();
			});
	}
	
	private bool isCurveShoot
	{
		get
		{
			// A curve shot is a LOW touch with a session touchPoint.x of at least 0.2 either way,
			// e.g. -0.25 qualifies and 0.1 does not.
			return this.touchPoint == TouchPoint.LOW && Mathf.Abs(GameSession.instance.touchPoint.x) >= 0.2f;
		}
	}
	
	protected virtual float getResumeTime()
	{
		if (this._ani.currentAniName == "shoot_tall")
		{
			return 0.3f;
		}
		if (this._ani.currentAniName == "shoot_daogua")
		{
			return 0.65f;
		}
		if (this.isCurveShoot)
		{
			return 0.3f;
		}
		return 0.1f;
	}
	
	protected virtual void resumeState()
	{
		if (this._destroyed)
		{
			return;
		}
		BasePlayer player = base.GetComponent<BasePlayer>();
		player.stand();
		player.disableAni = false;
		this._stateResumed = true;
		// Ball triggers are switched back on only in switchAI, 0.8 s after recovery.
		base.Invoke("switchAI", 0.8f);
	}
	
	private void switchAI()
	{
		BasePlayer player = base.GetComponent<BasePlayer>();
		player.toogleBallTriggers(true);
		// In academy mode no AI switch happens and the animator stays paused.
		if (GameSession.mode != GameMode.ACADEMY)
		{
			if (LevelManager.instance.getDataByLevel(GameSession.level).isPenalty)
			{
				this.setAI<PenaltyShootedAI>();
                _ani.paused = false;
			}
			else
			{
				this.setAI<FriendPlayerAI>();
                _ani.paused = false;
			}
		}
	}
	
	protected virtual string getShootAniName()
	{
		if (this.touchPoint == TouchPoint.LOW)
		{
			if (this.isCurveShoot)
			{
				return "shoot_free";
			}
			return "shoot_low";
		}
		else
		{
			if (this.touchPoint == TouchPoint.HIGH)
			{
				return "shoot_tall";
			}
			if (this.touchPoint == TouchPoint.TOP)
			{
				Vector3 toBall = this._ball.transform.position - base.transform.position;
				// For a TOP touch, a shot direction roughly along the player-to-ball direction
				// (dot at least -0.1) gives shoot_top; one pointing back gives shoot_daogua.
				if (Vector3.Dot(GameSession.instance.shootDir.normalized, toBall.normalized) >= -0.1f)
				{
					return "shoot_top";
				}
				return "shoot_daogua";
			}
		}
		return "shoot_middle";
	}
	
	protected virtual float getShootAniScaleX()
	{
		// Mirrors the animation. touchPoint.x above 0.3 gives 1 and below -0.3 gives -1; in
		// between, the player's side of the ball decides, e.g. a player to the right of the ball
		// gives -1.
		if (GameSession.instance.touchPoint.x > 0.3f)
		{
			return 1f;
		}
		if (GameSession.instance.touchPoint.x < -0.3f)
		{
			return -1f;
		}
		if (base.transform.position.x > this._ball.transform.position.x)
		{
			return -1f;
		}
		return 1f;
	}

	protected virtual void OnDestroy()
	{
		this._destroyed = true;
	}
}
