using UnityEngine;

public partial class RenderAppearEffect : MonoBehaviour {
	private CanvasGroup _canvasGroup;

	void Start () {
		_canvasGroup = GetComponent<CanvasGroup> ();
		// Starts fully transparent so appear() can fade the group in.
		_canvasGroup.alpha = 0;

		appear ();
	}
}
