/*
 * Plays a short celebration once the player has landed and nearly stopped. About 1.3 s later it
 * switches to walking away with a 35% chance.
 */
using System.Collections;
using UnityEngine;

internal class SmallCelebrateAI : BaseAI
{
	private bool _isReady = false;

	private void Start()
	{
		base.StartCoroutine(this.checkIsReady());
	}
	
	private IEnumerator checkIsReady()
	{
		while (true)
		{
			yield return null;
			if (this.isReady())
			{
				break;
			}
		}
		base.GetComponent<BasePlayer>().disableAni = true;
		this._ani.playAni("celebrate", false, null);
		yield return new WaitForSeconds(1f);
		this._ani.playAni("stand1", false, null);
		yield return new WaitForSeconds(0.3f);
		if (UnityEngine.Random.Range(0f, 1f) < 0.35f)
		{
			yield return new WaitForEndOfFrame();
			this.setAI<WalkAwayAI>();
		}
		yield break;
	}
	
	private bool isReady()
	{
		if (!base.GetComponent<APlayer>().ground)
		{
			return false;
		}
		// Ready means grounded with a squared speed of at most 0.5, about 0.71 speed. Once
		// latched, only grounding is checked.
		if (base.GetComponent<Rigidbody>().velocity.sqrMagnitude > 0.5f && !this._isReady)
		{
			return false;
		}
		this._isReady = true;
		return true;
	}
}
