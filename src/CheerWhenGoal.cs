/*
 * Keeps a cheer overlay transparent until a goal. Outside academy it polls each frame, plays
 * "cheer" from its start, shows the overlay a frame later, then shakes it for 3.8 s after half a
 * second.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;

public class CheerWhenGoal : MonoBehaviour {
	void Awake() {
		transform.GetComponent<CanvasGroup> ().alpha = 0f;
	}

	void Start () {
		if (GameSession.mode == GameMode.ACADEMY) {
			enabled = false;
			return;
		}

		StartCoroutine (check ());
	}

	private IEnumerator check() {
		while (true) {
			if (GameSession.instance.isGoal) {
				GetComponent<Animator>().Play("cheer", -1, 0);
				// Waits one frame so the animator has applied the cheer pose before the group
				// becomes visible.
				yield return null;
				transform.GetComponent<CanvasGroup>().alpha = 1f;

				yield return new WaitForSeconds (0.5f);
				shake ();
				break;
			} else {
				yield return null;
			}
		}
	}

	private void shake() {
		transform.DOShakePosition (3.8f, 10, 20, 90, false);
	}
}
