/*
 * Passes each rendered camera frame through the inspector-assigned material before it is shown on
 * screen.
 */
using UnityEngine;

public class ScreenScanLine : MonoBehaviour {
	[SerializeField]
	private Material screenMat;

	public Material ScreenMat {
		get {
			return screenMat;
		}
	}

	// Use this for initialization
	void Start () {
	
	}

	void OnRenderImage(RenderTexture src,RenderTexture dst)
	{
		Graphics.Blit(src, dst, screenMat);
	}
}
