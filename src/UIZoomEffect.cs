using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TPromise;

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
	/// <summary>
	/// Turns the parent GraphicRaycaster back on; it throws if no parent has one.
	/// </summary>
	void destroyThMe(){
		GraphicRaycaster gr = GetComponentInParent<GraphicRaycaster> ();
		gr.enabled = true;
	}
}
