/*
 * Drives the replay screen on top of ReplayManager. A control slider scrubs frames, a show slider
 * mirrors the playing frame and a button toggles pause. Clicks outside the UI cycle through the
 * cameras, and the close and save buttons leave the replay or store it through ReplaySaver.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class ReplayUI : MonoBehaviour
{
	public List<Camera> camList;
	public ReplayManager manager;
	public Slider controlSlider;
	public Slider showSlider;
	public Button playBtn;
	public Sprite playSprite;
	public Sprite pauseSprite;
	private float startTime;
	private bool _orgPaused = false;
	private Camera _currentCam;
	/// <summary>
	/// Static, so the chosen camera carries over to the next replay screen.
	/// </summary>
	private static int _currentCamIndex = 0;
	public Button saveBtn;
	
	// Use this for initialization
	void Start ()
	{
		// Outside a replay the screen deactivates itself and does no setup.
		if (!GameSession.isReplay)
		{
			gameObject.SetActive(false);
			return;
		}
		startTime = Time.time;
		// Both sliders span frame indexes 0 to frames.Count - 1, so 300 frames give a range of 0
		// to 299.
		controlSlider.maxValue = ReplayManager.data.frames.Count - 1;
		controlSlider.minValue = 0;
		showSlider.maxValue = controlSlider.maxValue;
		showSlider.minValue = controlSlider.minValue;
		
		if (GameSession.mode == GameMode.REPLAY
		    || (MatchSimulator.instance != null && !MatchSimulator.instance.isRunning)
		    )
		{
			saveBtn.gameObject.SetActive(false);
		}
		
		refreshCam();
	}

	void Update()
	{
		if (showSlider.value != manager.currentFrame)
		{
			showSlider.value = manager.currentFrame;
		}
		
		if (Input.GetMouseButtonDown(0) && !UICamera.Instance.isHitUI)
		{
			if (Time.time - startTime > 0.25f)
			{
				onSwitchCam();
			}
		}
	}

	public void onDrag()
	{
		manager.currentFrame = (int)controlSlider.value;
		manager.paused = true;
		ReplayManager.instance.isDraging = true;
		
		if (_currentCam != null)
		{
			_currentCam.GetComponent<ScreenScanLine>().enabled = true;
			// Each drag event restarts the 0.15 second timer, so the scan line effect stays on
			// while scrubbing and turns off shortly after the last move.
			CancelInvoke("resetScreenScanLine");
			Invoke("resetScreenScanLine", 0.15f);
		}
	}

	public void onEndDrag()
	{
		// Restores the pause state last chosen with the pause button, instead of leaving playback
		// paused by the drag.
		manager.paused = _orgPaused;
		ReplayManager.instance.isDraging = false;
		resetScreenScanLine();
	}
	
	private void resetScreenScanLine()
	{
		if (_currentCam != null)
		{
			_currentCam.GetComponent<ScreenScanLine>().enabled = false;
		}
	}

	public void onClickPause()
	{
		// _orgPaused keeps this choice for onEndDrag; the play icon shows while paused.
		_orgPaused = manager.paused = !manager.paused;
		playBtn.GetComponent<Image>().sprite = _orgPaused ? playSprite : pauseSprite;
		SoundManager.playSound(SoundManager.instance.btnClickSound);
	}

	public void onSwitchCam()
	{
		_currentCamIndex++;
		if (_currentCamIndex >= camList.Count)
		{
			_currentCamIndex = 0;
		}
		refreshCam();
	}

	private void refreshCam()
	{
		// Every camera, its light and its ABaseCam are switched off before the selected one is
		// switched on, so only the selected view stays active.
		foreach (Camera cam in camList)
		{
			cam.enabled = false;
			cam.GetComponent<ABaseCam>().light.enabled = false;
			cam.GetComponent<ABaseCam>().enabled = false;
		}

		_currentCam = camList[_currentCamIndex];
		_currentCam.enabled = true;
		_currentCam.GetComponent<ABaseCam>().light.enabled = true;
		_currentCam.GetComponent<ABaseCam>().enabled = true;
	}

	public void onClose()
	{
		SoundManager.playSound(SoundManager.instance.btnClickSound);
		ReplayManager.instance.paused = true;
		GameSession.isReplay = false;
		
		if (GameSession.mode == GameMode.REPLAY)
		{
			StageLoading.create();
		}
		
		DelayCall.call(p=>
		{
			Destroy(gameObject);
			if (GameSession.mode == GameMode.REPLAY)
			{
				SceneManager.LoadScene("ReplayScene");
			}
			else
			{
				CheckIsGameOver.instance.showResultView();
			}
		}, 0.03f);
	}


	public void onSave()
	{
		SoundManager.playSound(SoundManager.instance.btnClickSound);
		if (!Cookie.isAuthorizedVersion)
		{
			PurchaseView.create();
			return;
		}
		if (CookieForReplay.isFull)
		{
			GameHint.create(LM.getText("replayFull"), Color.red);
			return;
		}
		saveBtn.interactable = false;
		// The save button stays disabled while saving and after a success. It is re-enabled only
		// on failure, so the player can retry.
		ReplaySaver.create(ReplayManager.data, p=>
		{
			if (p)
			{
				saveBtn.interactable = false;
				GameHint.create(LM.getText("saveSucess"), Color.green);
			}
			else
			{
				saveBtn.interactable = true;
				GameHint.create(LM.getText("saveFail"), Color.red);
			}
		});
	}
}
