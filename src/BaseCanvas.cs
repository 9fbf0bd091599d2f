/*
 * Points the canvas at the UICamera's camera on start and again after every scene load, optionally
 * plays a slide sound on start, and unsubscribes from scene loads on destroy.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class BaseCanvas : MonoBehaviour {
	// Use this for initialization
    public bool playSound = true;
	void Start () {
        if (UICamera.Instance != null)
        {
            GetComponent<Canvas>().worldCamera = UICamera.Instance.GetComponent<Camera>();
        }
        SceneManager.sceneLoaded += onLevelLoaded;
        if (playSound)
        {
            SoundManager.playSound(SoundManager.instance.slide, 0, 1, 1);
        }

	}

    void onLevelLoaded(Scene scene, LoadSceneMode mode)
    {
        if (UICamera.Instance != null)
        {
            GetComponent<Canvas>().worldCamera = UICamera.Instance.GetComponent<Camera>();
        }
    }
    void OnDestroy()
    {
        // The static sceneLoaded subscription must be removed here, or it would keep calling into
        // a destroyed object.
        SceneManager.sceneLoaded -= onLevelLoaded;
    }
}
