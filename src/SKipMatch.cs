/*
 * Editor-only shortcut: pressing S ends the current match with a quick-simulated result at
 * difficulty 1 and moves straight on.
 */
using UnityEngine;

public class SKipMatch : MonoBehaviour {

	void Start(){
		
	}

	void Update(){
		if (Input.GetKeyDown (KeyCode.S) && Application.isEditor) {
			skip ();
		}
	}

	public void skip(){
		var result = QuickSimulateMatchUtil.getResult (GetComponent<MatchSimulator> ().myTeam, GetComponent<MatchSimulator> ().enemeyTeam, 1);
		result.assist = Random.Range (0, 2);
		// The int range excludes its max, so player goals fall between 0 and team1Goals.
		result.playerGoals = Random.Range (0, result.team1Goals + 1);
		GetComponent<MatchSimulator> ().result = result;
		GetComponent<MatchSimulator> ().forceEnd ();
		transform.Find("Panel/bottom/continue").gameObject.SetActive(true);
		GetComponent<MatchSimulateView>().onContinue();
	}
}
