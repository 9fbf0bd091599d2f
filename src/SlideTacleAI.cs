/*
 * Performs a sliding tackle. It launches the player forward at 7 to 8 with collider and shadow
 * off, and holds the slide still while the shot flag is clear. It then slows to a stop, gets up
 * and returns to EnemeyPlayerAI.
 */
using System;
using UnityEngine;

public class SlideTacleAI : BaseAI
{
	private Rigidbody _rig;
	private Transform _myTrans;
	private string endAniName = "slideTacle_end";
	private float _startTime;
	private bool _needUpdate = true;

	private bool _paused;
	private Vector3 vel = Vector3.zero;

	private void Start()
	{
		this._myTrans = base.transform;
		this._rig = base.GetComponent<Rigidbody>();
		this._rig.MovePosition(this._myTrans.position + Vector3.up * 0.05f);
		this._rig.angularVelocity = Vector3.zero;
		base.GetComponent<Collider>().enabled = false;
		this._rig.velocity = this._myTrans.forward * UnityEngine.Random.Range(7f, 8f);
		base.GetComponent<BasePlayer>().disableAni = true;
		this._ani.playAni("slideTacle", false, null);
		base.GetComponent<SimpleShadow>().enabled = false;
	}
	
	private void Update()
	{
		if (!GameSession.instance.shooted)
		{
			// Velocity is stored once on entering the pause and restored when the shot flag
			// returns.
			if (!this._paused)
			{
				this.vel = this._rig.velocity;
				this._rig.velocity = Vector3.zero;
			}
			this._paused = true;
		}
		else
		{
			if (this._paused)
			{
				this._rig.velocity = this.vel;
				this._paused = false;
			}
			if (!this._needUpdate)
			{
				return;
			}
			float magnitude = this._rig.velocity.magnitude;
			// Below speed 3 the end animation starts and speed drops 5% per frame. Below 0.1 for
			// more than 0.1 s, the player gets up, and only once.
			if (magnitude < 3f && this._ani.currentAniName != this.endAniName)
			{
				this._ani.playAni(this.endAniName, false, null);
			}
			if (magnitude < 3f)
			{
				this._rig.velocity *= 0.95f;
			}
			if (magnitude < 0.1f)
			{
				if (this._startTime == 0f)
				{
					this._startTime = Time.time;
				}
				if (Time.time - this._startTime > 0.1f)
				{
					this.getUp();
					this._needUpdate = false;
				}
			}
		}
	}
	
	private void getUp()
	{
		base.GetComponent<Collider>().enabled = true;
		base.GetComponent<SimpleShadow>().enabled = true;
		this._ani.playAni("getup", false, new Action(this.resetAI));
		Vector3 position = this._myTrans.position;
		// Snaps the player to ground height y 0 after the slide.
		position.y = 0f;
		this._myTrans.position = position;
	}
	
	private void resetAI()
	{
		EnemeyPlayerAI ai = this.setAI<EnemeyPlayerAI>();
		ai.reactTime = 0f;
	}
}
