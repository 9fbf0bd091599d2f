/*
 * Animates one leaderboard row. On Start it slides in from 600 units to the right and fades in; on
 * hide it slides 800 units left and fades out. Both are staggered by the parent's sibling index
 * times renderDelay, and subclasses can override onShown, which runs when the slide-in ends.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(CanvasGroup))]
public class FBSocreRenderEffect : MonoBehaviour {

	public bool noShowEffect;

	public Ease showEase = Ease.OutSine;
	public float duration = 0.5f;
	public float renderDelay = 0.05f;

	protected virtual void Start () {
		show ();
	}

	void Awake(){
		// Making the row transparent in Awake, before Start runs show, keeps it from appearing at
		// full opacity for a frame.
		if (!noShowEffect) {
			GetComponent<CanvasGroup> ().alpha = 0;
		}
	}

	int order{
		get{
			// The stagger index is the parent's position among its siblings, so index 3 with
			// renderDelay 0.05 starts 0.15 s late.
			return (transform.parent.GetComponent<RectTransform> ()).GetSiblingIndex ();

		}
	}

	public virtual void hide(){
		float delay = order * renderDelay;
		GetComponent<RectTransform> ().DOAnchorPos (GetComponent<RectTransform> ().anchoredPosition - new Vector2(800,0),duration).SetDelay (delay);

		GetComponent<CanvasGroup> ().DOFade (0, 0.5f).SetDelay (delay);
	}

	public void show(){
		if (noShowEffect) {
			return;
		}
		Vector2 pos = GetComponent<RectTransform> ().anchoredPosition;
		GetComponent<RectTransform> ().anchoredPosition = pos + new Vector2(600,0);

		float delay = order * renderDelay;
		GetComponent<RectTransform> ().DOAnchorPos (pos,duration).SetDelay (delay).SetEase ((showEase)).OnComplete(onShown);

		GetComponent<CanvasGroup> ().alpha = 0;
		GetComponent<CanvasGroup> ().DOFade (1, duration).SetDelay (delay);
	}

	protected virtual void onShown(){
	}
}
