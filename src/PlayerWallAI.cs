/*
 * Drives a defender standing in a wall. Start fixes a pose, hooks the player's ball triggers and
 * enables a sphere collider. Once the shot is flagged, Update waits a short random delay, may
 * jump, and after landing hands control to an enemy AI. A first ball contact records the hit in
 * the session and can queue a pain reaction, which is checked again just before it applies.
 * OnDestroy undoes the Start setup.
 */
using System;
using UnityEngine;

public class PlayerWallAI : BaseAI
{
	private float _delay = 0f;
	private float _delayStartTime = 0f;
	private bool _jumped;
	private bool _ready;
	private float _startTime = 0f;
	private bool _aiChange = false;
	private bool _hitBall = false;

	private void Start()
	{
		base.transform.localRotation = Quaternion.LookRotation(this._ball.transform.position - base.transform.position);
		foreach (BallTrigger current in base.GetComponent<BasePlayer>().triggers)
		{
			current.onHitBallHandler.Add(new Action<BallTrigger>(this.onHitBallTrigger));
		}
		base.GetComponent<SphereCollider>().enabled = true;
		base.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
		// Int Random.Range excludes the upper bound, so pose is 1, 2 or 3.
		int pose = UnityEngine.Random.Range(1, 4);
		if (pose == 1)
		{
			this._ani.playAni("wall1", false, null);
		}
		else if (pose == 2)
		{
			this._ani.playAni("wall2", false, null);
		}
		else
		{
			int[] standIds = new int[]
			{
				1,
				2,
				4
			};
			this._ani.playAni("stand" + standIds[UnityEngine.Random.Range(1, standIds.Length)], false, null);
		}
		base.GetComponent<BasePlayer>().disableAni = true;
		this._delay = UnityEngine.Random.Range(0.05f, 0.15f);
	}
	
	private void Update()
	{
		// Per-frame damping: on the ground, spin keeps 10% and speed keeps 80% each frame; in the
		// air, only spin decays, by 5%.
		if (base.GetComponent<APlayer>().ground)
		{
			base.GetComponent<Rigidbody>().angularVelocity *= 0.1f;
			base.GetComponent<Rigidbody>().velocity *= 0.8f;
		}
		else
		{
			base.GetComponent<Rigidbody>().angularVelocity *= 0.95f;
		}
		if (!this._ready)
		{
			if (GameSession.instance.shooted)
			{
				if (this._delayStartTime == 0f)
				{
					this._delayStartTime = Time.time;
				}
				if (Time.time - this._delayStartTime >= this._delay)
				{
					if (!this._jumped)
					{
						// Half of the players jump straight up at 2.5 to 4.5 speed, and half of
						// those also spin around the vertical axis. The rest stay put but are
						// still marked as jumped.
						if (UnityEngine.Random.Range(0f, 1f) < 0.5f)
						{
							base.GetComponent<Rigidbody>().velocity = Vector3.up * UnityEngine.Random.Range(2.5f, 4.5f);
							base.GetComponent<Rigidbody>().angularVelocity = ((UnityEngine.Random.Range(0f, 1f) > 0.5f) ? (Vector3.up * UnityEngine.Random.Range(-15f, 15f)) : Vector3.zero);
							base.transform.position += Vector3.up * 0.1f;
							base.GetComponent<BasePlayer>().disableAni = false;
						}
						this._jumped = true;
					}
					if (this._startTime == 0f)
					{
						this._startTime = Time.time;
					}
					// The 0.3 s window counts from the end of the delay. Control passes only once
					// the player is grounded, and _ready keeps this block from scheduling goTarget
					// twice.
					if (Time.time - this._startTime >= 0.3f)
					{
						if (base.GetComponent<APlayer>().ground)
						{
							base.Invoke("goTarget", UnityEngine.Random.Range(0.1f, 0.5f));
							this._ready = true;
						}
					}
				}
			}
		}
	}
	
	private void goTarget()
	{
		base.GetComponent<BasePlayer>().canRotate = true;
		// With more than one teammate the defender becomes a regular EnemeyPlayerAI, otherwise
		// EnemeyPlayerWallJumpedAI. Setting _aiChange then blocks a pending pain switch.
		if (GameSession.instance.teamMates.Count > 1)
		{
			this.setAI<EnemeyPlayerAI>();
		}
		else
		{
			this.setAI<EnemeyPlayerWallJumpedAI>();
		}
		this._aiChange = true;
	}
	
	private void onHitBallTrigger(BallTrigger p)
	{
		if (this._hitBall)
		{
			return;
		}
		if (!GameSession.instance.isLose)
		{
			if (!GameSession.instance.isGoal)
			{
				if (GameSession.instance.shooted)
				{
					GameSession.instance.hitPlayer = true;
					GameSession.instance.lastHitBallPlayer = base.gameObject;
					// Pain needs the ball within 0.2 of 1.1 above the player's origin, e.g. ball y
					// 0.9 to 1.3 for a player at y 0, and in front. toBall is not normalized, so
					// distance also affects the 0.5 threshold.
					float heightDiff = this._ball.transform.position.y - (base.transform.position.y + 1.1f);
					Vector3 toBall = this._ball.transform.position - base.transform.position;
					if (Mathf.Abs(heightDiff) < 0.2f)
					{
						if (!GameSession.instance.havePain)
						{
							if (Vector3.Dot(toBall, base.transform.forward) > 0.5f)
							{
								if (!(this._ani.currentAniName == "wall2"))
								{
									base.Invoke("setPainAI", 0.05f);
								}
							}
						}
					}
					this._hitBall = true;
					return;
				}
			}
		}
	}
	
	private void setPainAI()
	{
		// Conditions are checked again after the 0.05 s delay: the ball must be moving toward -z,
		// no pain yet this session, no AI switch, and the player grounded.
		if (this._ball.GetComponent<Rigidbody>().velocity.z < 0f)
		{
			if (!GameSession.instance.havePain)
			{
				if (!this._aiChange)
				{
					if (base.GetComponent<APlayer>().ground)
					{
						base.GetComponent<BasePlayer>().disableAni = true;
						this.setAI<PainAI>();
						GameSession.instance.havePain = true;
					}
				}
			}
		}
	}
	
	private void OnDestroy()
	{
		foreach (BallTrigger current in base.GetComponent<BasePlayer>().triggers)
		{
			current.onHitBallHandler.Remove(new Action<BallTrigger>(this.onHitBallTrigger));
		}
		base.GetComponent<SphereCollider>().enabled = false;
		base.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
		base.GetComponent<BasePlayer>().disableAni = false;
	}
}
