/*
 * Plays the click sound whenever the Button on this object, if there is one, is clicked, and
 * removes the listener on destroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnSound : MonoBehaviour {
    private Button btn;
	// Use this for initialization
	void Start () {
        btn = GetComponent<Button>();
        if (btn != null)
        {
            btn.onClick.AddListener(onClick);
        }
	}

    void onClick()
    {
        SoundManager.playSound(SoundManager.instance.btnClickSound, 0f, 1f, 1f);

    }
    void OnDestroy()
    {
        if (btn != null)
        {
            btn.onClick.RemoveListener(onClick);
        }
    }
}
