/*
 * Eases a ScrollRect to its bottom 0.1 s after each call, taking 0.3 s. A new call restarts the
 * motion from the current position.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ScrollListToBottom : MonoBehaviour {

	public ScrollRect scrollRect;

	private Coroutine _scrollCor;

	void Start () {
		if (scrollRect == null) {
			scrollRect = transform.GetComponentInChildren<ScrollRect> ();
		}
	}

	public void scroll()
	{
		// Stopping the running coroutine keeps two animations from fighting over the position.
		if (_scrollCor != null) {
			StopCoroutine (_scrollCor);
		}
		_scrollCor = StartCoroutine (scrollToLast());
	}

	IEnumerator scrollToLast()
	{
		yield return new WaitForSeconds (0.1f);
		float duration = 0.3f;
		float startTime = Time.time;
		float startY = scrollRect.verticalNormalizedPosition;
		while(true){
			yield return null;
			float t = (Time.time - startTime) / duration;
			// A vertical position of 0 is the bottom; SmoothStep clamps t, so overshoot past 1
			// stays at 0.
			scrollRect.verticalNormalizedPosition = Mathf.SmoothStep (startY, 0, t);
			if (t >= 1) {
				scrollRect.verticalNormalizedPosition = 0;
				yield break;
			}
		}
	}
}
