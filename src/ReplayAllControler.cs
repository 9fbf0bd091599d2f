/*
 * Plays every available saved replay in a loop. It survives scene loads and reloads KickScene for
 * each replay. It polls the live ReplayManager until the last frame is reached, then moves on,
 * wrapping to the first replay. Loading any scene other than KickScene destroys it.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;
using UnityEngine.SceneManagement;

class ReplayAllControler : MonoBehaviour {
	private int _currentIndex;
	private List<ReplaySimpleData> replayList;
	void Awake() {
		DontDestroyOnLoad (this.gameObject);
	}


	void Start(){
		_currentIndex = 0;
		replayList = CookieForReplay.getReplayList ().FindAll (p => p.avialiable);

		if (replayList.Count == 0) {
			// With nothing to play it goes straight back to the replay list and ends itself.
			SceneManager.LoadScene ("ReplayScene");
			Destroy (this.gameObject);
		} else {
			SceneManager.sceneLoaded += onSceneLoaded;
			playNext ();
		}
	}

	private void onSceneLoaded(Scene scene, LoadSceneMode mode) {
		if (scene.name != "KickScene") {
			Destroy (this.gameObject);
		}
	}

	void OnDestroy() {
		SceneManager.sceneLoaded -= onSceneLoaded;
	}

	private void playNext() {
		// The previous scene's manager is stopped and disabled so it stops driving frames before
		// the next load.
		if (ReplayManager.instance != null) {
			ReplayManager.instance.StopAllCoroutines();
			ReplayManager.instance.enabled = false;
		}

		// A null result from the loader sends play back to ReplayScene. The sceneLoaded handler
		// then destroys this object, because that scene is not KickScene.
		ReplayLoader.create (replayList [_currentIndex].name, p => {
			if (p != null) {
				ReplayManager.data = p;
				SceneManager.LoadScene ("KickScene");

				StartCoroutine (checkIsDone ());
			} else {
				SceneManager.LoadScene ("ReplayScene");
			}
		});

	}

	private IEnumerator checkIsDone() {
		while (true) {
			yield return null;

			// ReplayManager clamps at the last frame, hence Count - 1. A user dragging the
			// timeline holds off the switch.
			if (ReplayManager.instance != null && ReplayManager.instance.currentFrame >= ReplayManager.data.frames.Count - 1 && !ReplayManager.instance.isDraging) {
				break;
			}
		}

		onReplayDone ();
	}
	private void onReplayDone() {
		_currentIndex++;
		if (_currentIndex >= replayList.Count) {
			_currentIndex = 0;
		}

		playNext ();
	}
}
