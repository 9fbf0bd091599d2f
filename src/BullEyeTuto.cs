/*
 * In academy mode, shows this tutorial only the first time, saving its PlayerPrefs key at once;
 * otherwise the object destroys itself. Once power and direction are selected, it is hidden
 * through its CanvasGroup.
 */
using UnityEngine;

public class BullEyeTuto : MonoBehaviour {

    private string key = "bulleye_tuto";
	// Use this for initialization
	void Start () {
        if (GameSession.mode != GameMode.ACADEMY)
        {
            Destroy(gameObject);
            return;
        }
        if (PlayerPrefs.HasKey(key))
        {
            Destroy(gameObject);
            return;
        }
        PlayerPrefs.SetInt(key,1);
	}
	
	// Update is called once per frame
	void Update () {
        
        if (GameSession.instance.powerAndDirSelected)
        {
            // This needs a CanvasGroup on the object; alpha 0 hides it but leaves it alive.
            GetComponent<CanvasGroup>().alpha = 0;
        }
	}
}
