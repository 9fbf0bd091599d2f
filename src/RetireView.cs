/*
 * Shows the retirement summary, picking one of four texts by the career rank from StatisticsUtil.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class RetireView : MonoBehaviour{
	public static RetireView create(){
		GameObject prefab = Resources.Load<GameObject> ("ui/league/RetireView");
		GameObject go = GameObject.Instantiate (prefab);
		RetireView view = go.GetComponent<RetireView>();

		return view;
	}

	void Start(){
		transform.Find ("Panel/Text").GetComponent<Text> ().text = getStr ();
	}

	string getStr(){
		var totalInfo = StatisticsUtil.getTotalRecordInfo();
		int rank = StatisticsUtil.getRank (totalInfo);
		string key = "retire_3";

		// Rank 5+ maps to retire_1, 3–4 to retire_2, 1–2 to retire_3, below 1 to retire_4; every
		// branch replaces the initial key.
		if (rank >= 5) {
			key = "retire_1";
		} else if (rank >= 3) {
			key = "retire_2";
		} else if (rank >= 1) {
			key = "retire_3";
		} else {
			key = "retire_4";
		}

		return LM.getText (key, totalInfo.champions, totalInfo.goals, totalInfo.assists, totalInfo.topScorers);
	}

	public void close(){
		GetComponentInChildren<UIZoomEffect> ().hide (true);
	}
}
