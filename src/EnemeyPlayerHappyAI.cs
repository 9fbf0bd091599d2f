/*
 * Plays one enemy's post-play reaction once it has landed and nearly stopped. The last ball
 * toucher asks for the ball, a player near the keeper may applaud, and the others randomly walk,
 * celebrate or stand. Update damps horizontal velocity and turns the body toward its motion
 * throughout.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 敌方球员开心BAI
/// </summary>
public class EnemeyPlayerHappyAI : BaseAI
{
	void Start () {
		StartCoroutine(checkReady());
	}

	IEnumerator checkReady()
	{
		while(true)
		{
			yield return null;
			// This is polled every frame from the next one on, so onReady runs once.
			if(isReady())
			{
				onReady();
				yield break;
			}
		}
	}

	void onReady()
	{
		if(GameSession.instance.lastHitBallPlayer ==  gameObject)
		{
			_ani.playAni("askBall",false,()=>{
				_ani.playAni("stand" + Random.Range(1,5),false,null);
			});
		}else
		{
			// needApplause returns false once the shared applause flag is set, and this branch
			// sets it.
			if(needApplause())
			{
				_ani.playAni("applause",true,null);
				StartCoroutine(rotateToKeeper());
				GameSession.instance.applause = true;
			}else
			{
				//是否走动
				if(
					Random.Range(0f,1f) < 0.2f
					|| (transform.position.z >= GameConfig.doorPos.z || tooCloseToKeeper())
					)
				{
					// Walking is forced at or past the door's z or within 1.5 m of the keeper.
					// Otherwise the draws give walk 20%, celebrate 24%, relaxed stand about 17%
					// and a random stand1 to stand4 the remaining 39%.
					StartCoroutine(walk());
				}else if(Random.Range(0f,1f) < 0.3f)
				{
					_ani.playAni("celebrate",false,null);
					Invoke("resetAni",1f);
				}else if(Random.Range(0f,1f) < 0.3f)
				{
					_ani.playAni("stand_relaxy",false,null);
				}else
				{
					_ani.playAni("stand" + Random.Range(1,5),false,null);
				}
			}
			 
		}
		
		 GetComponent<BasePlayer>().disableAni = true;
	}

	bool tooCloseToKeeper()
	{
		

		var keeper = GameObject.FindGameObjectWithTag("keeper");
		if(keeper == null)
		{
			return false;
		}
		float dis = Vector3.Distance(keeper.transform.position, transform.position);
		return dis <=1.5F;
	}

	//是否鼓掌
	bool needApplause()
	{
		if(GameSession.instance.applause)
		{
			return false;
		}

		
		var keeper = GameObject.FindGameObjectWithTag("keeper");
		if(keeper == null)
		{
			return false;
		}
		float dis = Vector3.Distance(keeper.transform.position, transform.position);

		if(keeper != null && GameSession.instance.hitKeeper && dis <8 && dis > 1.5F)
		{
			return true;
		}
		return false;
	}

	//朝向守门员
	IEnumerator rotateToKeeper()
	{

		var keepr = GameObject.FindGameObjectWithTag("keeper");
		if(keepr == null)
		{
			yield break;
		}
		while(true)
		{
			
			
			Vector3 moveDir = keepr.transform.position - transform.position;
			moveDir.y = 0;
            // The player turns at up to 2000° per second, and the loop has no exit.
            transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(moveDir), Time.deltaTime * 2000);
			yield return null;
		}
		
	}

	void resetAni()
	{
		GetComponent<BasePlayer>().stand();
	}

	Vector3 _walkDir;
	IEnumerator walk()
	{
		// x is drawn between -5 and 5 with z at -1 and then normalized, so the walk is usually
		// sideways and slightly toward -z.
		_walkDir = new Vector3(Random.Range(-5f,5f),0,-1f).normalized;
		GetComponent<BasePlayer>().walk();
		while(true)
		{
			yield return null;
			// Velocity is reset to 2 m/s each frame, overriding Update's 2% damping.
			GetComponent<Rigidbody>().velocity = _walkDir * 2f;
			GetComponent<BasePlayer>().disableAni = true;
		}
	}

	void Update () {
		Vector3 velocity = GetComponent<Rigidbody>().velocity;
		if(velocity.sqrMagnitude > 0.1f)
		{
			adjustMoveRotation();
		}
		velocity.x *= 0.98f;
		velocity.z *= 0.98f;
		GetComponent<Rigidbody>().velocity = velocity;
	}

	bool isReady()
	{
		if(!GetComponent<APlayer>().ground)
		{
			return false;
		}
		if(GetComponent<Rigidbody>().velocity.sqrMagnitude > 0.3f)
		{
			return false;
		}
		
		return true;
	}

	void adjustMoveRotation()
	{
		Vector3 moveDir = GetComponent<Rigidbody>().velocity;
		moveDir.y = 0;
		transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(moveDir), Time.deltaTime * 500);
		
	}

	protected virtual void OnCollisionEnter(Collision collision) {
		foreach(var item in collision.contacts)
		{
			// Only the first contact counts: the reversed direction is rotated ±90° into a new
			// perpendicular walk direction.
			_walkDir = Quaternion.Euler(0,Random.Range(0f,1f) > 0.5f ? 90f:-90f,0) * -_walkDir;
			break;
		}
	}

}
