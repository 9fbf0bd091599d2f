/*
 * Wind tutorial that shows until the first non-losing end is stored in PlayerPrefs, and turns
 * transparent once power and direction are chosen.
 */
using UnityEngine;

public class WindTuto : MonoBehaviour {
	string key = "wind_tuto1";
	void Start () {
		// Any stored value under the key means the tutorial was already completed.
		if (PlayerPrefs.HasKey (key)) {
			Destroy(gameObject);
		}	
	}
	
	// Update is called once per frame
	void Update () {
		if (GameSession.instance.isEnd && !GameSession.instance.isLose) {
			PlayerPrefs.SetInt(key,1);
			enabled = false;
		}
		if (GameSession.instance.powerAndDirSelected) {
			GetComponent<CanvasGroup>().alpha = 0;
		}
	}
}
