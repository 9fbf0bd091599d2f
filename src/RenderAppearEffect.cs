/*
 * Fades a UI element's CanvasGroup in on start with DOTween. Each sibling is delayed by its index,
 * so a list of elements appears one after another.
 */
using UnityEngine;
using DG.Tweening;

public partial class RenderAppearEffect : MonoBehaviour {
	private CanvasGroup _canvasGroup;

	void Start () {
		_canvasGroup = GetComponent<CanvasGroup> ();
		_canvasGroup.alpha = 0;

		appear ();
	}

	public void appear ()
	{
		// The delay is 0.05 s per sibling index, so the fifth child (index 4) starts fading after
		// 0.2 s.
		_canvasGroup.DOFade (1, 0.5f).SetDelay (transform.GetSiblingIndex () * 0.05f);
	}

	public void disappear ()
	{
		_canvasGroup.DOFade (0, 0.5f);
	}
}
