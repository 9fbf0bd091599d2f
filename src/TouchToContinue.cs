/*
 * End-of-kick screen. Outside replays, a coroutine waits for the session to end, then 0.5 s later
 * does one of two things. On a goal outside academy mode with more than 30 recorded frames, it
 * shows a 2.5 s loading bar with a replay option; otherwise it just waits 1.35 s. When the wait
 * finishes, onLoadingComplete hides the UI and ends the game early unless a replay began. onReplay
 * kills that tween and reloads KickScene in replay mode.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class TouchToContinue : MonoBehaviour {
	public GameObject ui;
	float _startTime;
	Tween _tween;
	bool _isInReplayProcess;
	public CheckIsGameOver _checker;

	void Start () {

		if (GameSession.isReplay) {
			return ;
		}
		StartCoroutine (checkEnd ());
	}

	IEnumerator checkEnd(){
		while(true){
			yield return null;
			if(GameSession.instance.isEnd){
				yield return new WaitForSeconds(0.5f);

				_startTime = Time.time;
				if(GameSession.mode != GameMode.ACADEMY && GameSession.instance.isGoal && ReplayManager.data != null && ReplayManager.data.frames.Count > 30){
					showRecoder();
				}else{
					unShowRecoder();
				}

				yield break;
			}
		}
	}

	void showRecoder(){
		ui.SetActive (true);
		var img = transform.Find ("Panel/loading").GetComponent<Image>();
		img.fillAmount = 0f;
		_tween = img.DOFillAmount (1f, 2.5f).OnComplete (onLoadingComplete).SetEase (Ease.Linear);
	}

	void unShowRecoder(){
		// A move to the current position acts as a 1.35 s timer that reuses the same completion
		// path.
		_tween = transform.DOMove (transform.position, 1.35f).OnComplete (onLoadingComplete);
	}

	void startLoading () {

		Image img = transform.Find ("Panel/loading").GetComponent<Image>();
		img.fillAmount = 0f;
		if(GameSession.instance.isGoal){
			_tween = img.DOFillAmount (1f, 2.5f).OnComplete (onLoadingComplete).SetEase (Ease.Linear);
		}else{
			_tween = img.DOFillAmount (0f, 1.5f).OnComplete (onLoadingComplete).SetEase (Ease.Linear);
		}
	}

	void onLoadingComplete(){
		if (_isInReplayProcess) {
			return;
		}
		ui.SetActive (false);
		CheckIsGameOver.instance.quickEnd ();
	}

	public void onReplay(){
		if (_isInReplayProcess) {
			return;
		}
		// Taps count only at normal time scale and more than 0.3 s after the end screen started.
		if (Time.timeScale == 1 && Time.time - _startTime > 0.3) {
			_isInReplayProcess = true;
			if (_tween != null) {
				_tween.Kill ();
			}
			SoundManager.playSound (SoundManager.instance.btnClickSound);
			// Carries the GameSession object through the KickScene load.
			DontDestroyOnLoad (GameSession.instance.gameObject);
			GameObject.FindGameObjectWithTag ("EffectCamera").SetActive (false);
			StageLoading.create ();
			StartCoroutine (GoReplayScene ());
		}
	}

		
	IEnumerator GoReplayScene(){
		yield return new WaitForSeconds (0.1f);
		// Waits 0.1 s and then the end of a frame, so the StageLoading view can render before the
		// load.
		yield return new WaitForEndOfFrame ();
		GameSession.isReplay = true;
		SceneManager.LoadScene ("KickScene");
	}
}
