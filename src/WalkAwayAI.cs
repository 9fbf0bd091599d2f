/*
 * Walks the player away at speed 2 once it has landed and slowed, turning smoothly toward its
 * motion and reversing direction on each collision.
 */
using UnityEngine;

internal class WalkAwayAI : BaseAI
{
	private Vector3 _walkDir;
	private bool _isReady = false;

	private void Start()
	{
		// x is drawn from -10 to 10 against z -1, so most directions are mostly sideways, e.g. x 0
		// walks straight toward -z and x 10 nearly along +x.
		this._walkDir = new Vector3(UnityEngine.Random.Range(-10f, 10f), 0f, -1f).normalized;
		base.GetComponent<BasePlayer>().walk();
	}
	
	private bool isReady()
	{
		if (!base.GetComponent<APlayer>().ground)
		{
			return false;
		}
		if (base.GetComponent<Rigidbody>().velocity.sqrMagnitude > 0.5f && !this._isReady)
		{
			return false;
		}
		this._isReady = true;
		return true;
	}
	
	private void Update()
	{
		if (!this.isReady())
		{
			return;
		}
		this.adjustMoveRotation();
		base.GetComponent<Rigidbody>().velocity = this._walkDir * 2f;
		base.GetComponent<BasePlayer>().disableAni = true;
	}
	
	private void adjustMoveRotation()
	{
		Vector3 flatVel = base.GetComponent<Rigidbody>().velocity;
		flatVel.y = 0f;
		if (flatVel != Vector3.zero)
		{
			base.transform.rotation = Quaternion.Lerp(base.transform.rotation, Quaternion.LookRotation(flatVel), Time.deltaTime * 5f);
		}
	}

	protected virtual void OnCollisionEnter(Collision collision)
	{
		ContactPoint[] contacts = collision.contacts;
		// Only the first contact matters: a collision with any contact flips the direction once.
		for (int i = 0; i < contacts.Length; i++)
		{
			ContactPoint contactPoint = contacts[i];
			this._walkDir = -this._walkDir;
			break;
		}
	}
}
