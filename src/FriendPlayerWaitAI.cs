/*
 * Holds a friendly player frozen as kinematic with its animation paused until the shot. It then
 * restores the velocity captured in Awake and switches to FriendPlayerAI through the overridable
 * resetAI. Before the shot, the teammate at index 1 asks for the ball if it faces it.
 */
using UnityEngine;

public class FriendPlayerWaitAI : BaseAI {
	public Vector3 runPos = Vector3.down;
	protected Vector3 lastVel;

	protected override void Awake ()
	{
		base.Awake ();
		lastVel = GetComponent<Rigidbody>().velocity;
	}
	
	void Start(){
		if(GameSession.instance.isPlayerNotShooted )
		{
			int ind = GameSession.instance.teamMates.IndexOf(gameObject);
			if(ind == 1)
			{
				// This is the cosine of the angle between facing and ball direction, so above 0.85
				// means within about 32 degrees.
				float rate = Vector3.Dot((transform.rotation * Vector3.forward ).normalized, (_ball.transform.position - transform.position).normalized);
				if(rate> 0.85f)
					Invoke("askBall",0.08f);
			}

		}
	}
	
	void askBall()
	{
		_ani.playAni("askBall",false,()=>{
			_ani.playAni("stand1");
		});
	}
	
	void Update () {
		if(GameSession.instance.shooted)
		{
			GetComponent<Rigidbody>().isKinematic = false;
			//拿出来
			GetComponent<APlayer>().disableAni = false;
			_ani.paused = false;
			GetComponent<Rigidbody>().velocity = lastVel;
			resetAI ();
		}
		else
		{
			//塞进去
			GetComponent<Rigidbody>().isKinematic = true;
			GetComponent<Rigidbody>().velocity = Vector3.zero;
			GetComponent<APlayer>().disableAni = true;
			_ani.paused = true;
		}
	}

	protected virtual void resetAI()
	{
		setAI<FriendPlayerAI>();
	}
}
