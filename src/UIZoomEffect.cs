using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[RequireComponent(typeof(CanvasGroup))]
public partial class UIZoomEffect : MonoBehaviour {
	private CanvasGroup _canvasGroup;
    public bool randomDelay = false;
    public float spdRatio = 1;

    public bool disableCanvasWhenShow = true;

    void Awake()
    {
        _canvasGroup = GetComponent<CanvasGroup>();
    }
	void Start () {
        show();
    }
	private Tweener _tween;

	/// <summary>
	/// Zooms and fades the view in; input on its canvas waits until it is shown.
	/// </summary>
	public void show()
	{
		if (_tween != null)
		{
			_tween.Kill();
		}
		if (disableCanvasWhenShow)
		{
			GetComponentInParent<GraphicRaycaster>().enabled = false;
		}
		transform.localScale = Vector3.one * 0.5f;
		_canvasGroup.alpha = 0;
		float delay = randomDelay ? Random.Range(0f, 0.3f) : 0f;
		float duration = 0.3f / spdRatio;
		transform.DOScale(1, duration).SetDelay(delay).SetEase(Ease.OutBack);
		_tween = _canvasGroup.DOFade(1, duration).SetDelay(delay).OnComplete(() =>
		{
			if (disableCanvasWhenShow)
			{
				enableRaycaster();
			}
		});
	}

	/// <summary>
	/// Zooms and fades the view out; with destroyWhenDone the whole view (its canvas) is destroyed then.
	/// </summary>
	public void hide(bool destroyWhenDone = true)
	{
		if (_tween != null)
		{
			_tween.Kill();
		}
		transform.DOScale(0.5f, 0.3f).SetEase(Ease.InSine);
		_tween = _canvasGroup.DOFade(0, 0.3f).OnComplete(() =>
		{
			if (destroyWhenDone)
			{
				Destroy(GetComponentInParent<Canvas>().gameObject);
			}
		});
	}

	/// <summary>
	/// Turns the parent GraphicRaycaster back on; it throws if no parent has one.
	/// </summary>
	void enableRaycaster(){
		GraphicRaycaster gr = GetComponentInParent<GraphicRaycaster> ();
		gr.enabled = true;
	}
}
