/*
 * Base for AI scripts. Awake finds the objects tagged "ball" and "door" and the animation
 * component on the "body" child. setAI swaps in another AI by destroying this component and adding
 * a T to the same object.
 */
using UnityEngine;
using System.Collections;

public class BaseAI : MonoBehaviour  {
	protected SimpleAni _ani; 
	protected GameObject _ball; 
	protected GameObject _door; 

	public T setAI<T>() where T :MonoBehaviour{
		Destroy (this);
		return gameObject.AddComponent<T> ();
	}

	protected virtual void Awake(){
		_ball = GameObject.FindGameObjectWithTag ("ball");
		_door = GameObject.FindGameObjectWithTag ("door");
		var t = transform.Find ("body");
		_ani = t.GetComponent<SimpleAni> ();
	}


	public void delayTo(System.Action onComplete,float time){
		StartCoroutine (delayTick (onComplete, time));
	}

	/// <summary>
	/// Time accrues only on frames where shooted is true, so the delay is paused before the shot.
	/// For example, a time of 1 with the shot taken 2 s later fires about 3 s after the call.
	/// </summary>
	IEnumerator delayTick(System.Action onComplete,float time){
		var passedTime = 0.0f;
		while(true){
			if(GameSession.instance.shooted){
				passedTime += Time.deltaTime;
			}
			if (passedTime >= time) {
				if(onComplete!=null){
					onComplete();
				}
				yield break;
			}
			yield return null;
		}
	}

}
