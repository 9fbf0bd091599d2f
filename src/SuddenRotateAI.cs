/*
 * Plays the suddenRotate animation while keeping the player facing the ball on the flat and
 * damping velocity by 5% per frame, then returns to EnemeyPlayerAI when the animation ends.
 */
using System;
using UnityEngine;

public class SuddenRotateAI : BaseAI
{
	public Vector3 newDir;
	
	private void Start()
	{
		this._ani.playAni("suddenRotate", false, new Action(this.reset));
		base.GetComponent<BasePlayer>().disableAni = true;
	}
	
	private void reset()
	{
		base.GetComponent<BasePlayer>().disableAni = false;
		this.setAI<EnemeyPlayerAI>();
	}
	
	private void Update()
	{
		Vector3 toBall = this._ball.transform.position - base.transform.position;
		toBall.y = 0f;
		base.transform.rotation = Quaternion.LookRotation(toBall);
		base.GetComponent<Rigidbody>().velocity *= 0.95f;
	}
}
