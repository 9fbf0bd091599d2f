/*
 * Shows the tutorial text matching the current level's tuto value of 1, 2 or 3, and destroys
 * itself for any other value.
 */
using UnityEngine;

public class TouchBallTutoUI : MonoBehaviour {
	
	void Start () {
		if (LevelManager.instance.getDataByLevel (GameSession.level).tuto == 1) {
			transform.Find ("Panel/Text1").gameObject.SetActive(true);
		} else if (LevelManager.instance.getDataByLevel (GameSession.level).tuto == 2) {
			transform.Find ("Panel/Text2").gameObject.SetActive(true);
		} else if (LevelManager.instance.getDataByLevel (GameSession.level).tuto == 3) {
			transform.Find ("Panel/Text3").gameObject.SetActive(true);
		} else {
			Destroy(gameObject);
		}
	}

}
