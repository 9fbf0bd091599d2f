/*
 * Animates an experience slider that can fill several times. setValue starts from startValue and
 * tweens the added amount in chunks that stop at maxValue. Each time the bar fills, onLevelUp
 * counts a skill point and plays a rising, fading label, and the bar restarts from zero after a
 * pause. Update copies the tweened value into the slider every frame. At the end the panel shows
 * any skill points gained and calls the callback half a second later.
 */
using UnityEngine;
using DG.Tweening;
using System;
using UnityEngine.UI;

public partial class ExpPanel : MonoBehaviour
{

	private int maxValue = 100;

	private Vector3 orgPos;
	private CanvasGroup levelUpCanvasGroup;

	private Slider slider;
	private Action onDone;

	private int _leftValue;
	private float _currentValue;
	private int skillPoint;

	void Awake ()
	{
		slider = GetComponentInChildren<Slider> ();
		slider.minValue = 0;
		slider.maxValue = maxValue;

		this.levelUpCanvasGroup = transform.Find ("levelUp").GetComponent<CanvasGroup> ();
		this.levelUpCanvasGroup.alpha = 0;

		this.orgPos = this.levelUpCanvasGroup.transform.localPosition;
	}


	public void setValue (int startValue,int addedValue, Action callBack = null)
	{
		this.onDone = callBack;
		this._currentValue = startValue;
		this._leftValue = addedValue;
		if (_leftValue > 0) {
			tweenSlider ();
		} else {
			onComplete ();
		}


	}

	private void onComplete ()
	{
		if (skillPoint > 0) {
			transform.Find ("resTxt").GetComponent<Text> ().text = LM.getText ("skillAdd_", skillPoint);
		}
		if (onDone != null) {
			DelayCall.call ((p) => {
				// Checked again because OnDestroy clears onDone if the panel is destroyed during
				// the delay.
				if (onDone != null) {
					onDone ();
				}
			}, 0.5f);
		}

	}

	private void tweenSlider ()
	{
		int tweenValue = _leftValue;
		// For example, starting at 80 with 50 to add, the first chunk is 20, leaving 30 for the
		// next pass after the bar resets.
		if ((_currentValue + tweenValue) > maxValue) {
			tweenValue = maxValue - (int)_currentValue;
		}
		_leftValue -= tweenValue;
		int toValue = (int)_currentValue + tweenValue;
		// Duration scales at 40 points per second, clamped between half a second and one second.
		float dur = Mathf.Clamp (tweenValue / 40f, 0.5f, 1f);
		DOTween.To (() => {
			return _currentValue;
		}, (p) => {
			_currentValue = p;
		}, toValue, dur).OnComplete (onTweenComplete);
		SoundManager.playSound (SoundManager.instance.loading);
	}

	private void onTweenComplete ()
	{
		if (_currentValue >= maxValue) {
			onLevelUp ();
		}
		if (_leftValue > 0) {
			DelayCall.call ((p) => {
				this._currentValue = 0;
				tweenSlider ();
			}, 1.25f);
		} else {
			onComplete ();
		}
	}

	void OnDestroy ()
	{
		onDone = null;
	}

	void Update ()
	{
		this.slider.value = this._currentValue;
	}

	private void onLevelUp ()
	{
		skillPoint++;
		SoundManager.playSound (SoundManager.instance.levelUp);
		levelUpCanvasGroup.transform.localPosition = orgPos;
		levelUpCanvasGroup.alpha = 1;
		levelUpCanvasGroup.transform.DOLocalMoveY (orgPos.y + 50, 1f);
		levelUpCanvasGroup.DOFade (0, 0.4f).SetDelay (0.6f);
	}
}
