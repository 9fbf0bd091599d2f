/*
 * Slides a UI panel in from, or out to, a point beyond its own edge with DOTween, based on the
 * local position captured in Start. show jumps the panel to the hidden point and tweens it home;
 * hide tweens it back out and can destroy the parent Canvas. Only one tween runs at a time, and
 * _isHide decides at completion whether the panel fades to alpha 0 or its canvas's
 * GraphicRaycaster is switched on.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[RequireComponent(typeof(CanvasGroup))]
public class UISlideEffect : MonoBehaviour {
	/// <summary>
	/// Captured in Start; a show or hide before Start would use the zero vector.
	/// </summary>
	private Vector3 _orgLocalPos;
	private Canvas _canvas;
	private CanvasGroup _cg;
	public float duration = 0.7f;
	public bool autoShow = true;
	/// <summary>
	/// Used by both show and hide, so hide leaves the way show came in.
	/// </summary>
	public SlideDirection showEffect = SlideDirection.rightToLeft;
	public Ease showEase = Ease.OutSine;
	public Ease hideEase = Ease.OutSine;
	public float delay=0f;
	public bool fadeWithAlpha = false;

	private bool _isHide = false;
	private Tweener _tween;

	void Start () {
		_orgLocalPos = transform.localPosition;
		_canvas = GetComponentInParent<Canvas>();
		_cg = GetComponent<CanvasGroup>();
		if(autoShow){
			show();
		}

	}
	
	public void show() {
		_isHide = false;
		transform.localPosition = getHideLocalPos(showEffect);
		to(_orgLocalPos, false, showEase);
	}
	public void hide(bool destroyWhenDone) {
		_isHide = true;
		to(getHideLocalPos(showEffect), destroyWhenDone, hideEase);
	}

	/// <summary>
	/// The direction is stored, so later plain show and hide calls reuse it.
	/// </summary>
	public void show(SlideDirection effect) {
		_isHide = false;
		showEffect = effect;
		show();
	}
	public void hide(SlideDirection effect, bool destroyWhenDone) {
		_isHide = true;
		showEffect = effect;
		hide(destroyWhenDone);
	}

	private Vector3 getHideLocalPos(SlideDirection effect){
		// The panel is pushed 1.25 times its size away: width 400 with rightToLeft hides it 500 to
		// the right. Any other direction returns the zero vector.
		float offsetRatio = 1.25f;
		RectTransform rec = GetComponent<RectTransform> ();
		if (effect == SlideDirection.leftToRight) {
			return new Vector3 (_orgLocalPos.x - rec.rect.width * offsetRatio, _orgLocalPos.y, _orgLocalPos.z);
		}else if(effect== SlideDirection.rightToLeft) {
			return new Vector3 (_orgLocalPos.x + rec.rect.width * offsetRatio, _orgLocalPos.y, _orgLocalPos.z);
		}else if(effect== SlideDirection.topToBottom) {
			return new Vector3(_orgLocalPos.x, _orgLocalPos.y+ rec.rect.height * offsetRatio, _orgLocalPos.z);
		}else if(effect== SlideDirection.bottomToTop) {
			return new Vector3(_orgLocalPos.x, _orgLocalPos.y-rec.rect.height * offsetRatio, _orgLocalPos.z);
		}
		return Vector3.zero;
	}

	private void to(Vector3 to, bool destroyWhenDone, Ease ease) {
		if(_tween!=null){
			_tween.Kill();
		}
		// Alpha goes back to 1 before each move so the panel can be seen while it slides in or
		// out.
		_cg.alpha = 1;

		// Destroying the canvas takes priority; the raycaster is switched on only after a finished
		// show.
		_tween = transform.DOLocalMove (to, duration).SetEase (ease).SetDelay (delay).OnComplete (() => {

			if(_isHide){
				_cg.alpha = 0;
			}
			if (destroyWhenDone) {
				Destroy (_canvas.gameObject);
			} else {
				if(!_isHide){
					_canvas.GetComponent<GraphicRaycaster>().enabled = true;
				}
			}

		});
	}


}
