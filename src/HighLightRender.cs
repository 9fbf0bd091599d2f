/*
 * List row for one replay. refreshView shows the minute and a miss, goal or assist label taken
 * from status. A click shows the loading screen and, after 0.05 seconds, hides the parent
 * highlights canvas and keeps it alive across the scene load. It then hands the replay to
 * ReplayManager and loads KickScene in replay mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class HighLightRender : ARender
{
	// Use this for initialization
	void Start ()
	{
	}

	protected override void refreshView ()
	{
		base.refreshView ();
		LeagueReplayData vo = data as LeagueReplayData;
		transform.Find ("timeTxt").GetComponent<Text> ().text = vo.replay.time + "'";
		string statusStr = LM.getText ("goal");
		// Status 0 is a miss, 1 a goal, and any other value an assist.
		if (vo.status == 0) {
			statusStr = LM.getText ("miss");
		} else if (vo.status == 1) {
			statusStr = LM.getText ("goal");
		} else {
			statusStr = LM.getText ("assist");
		}
		transform.Find ("statusTxt").GetComponent<Text> ().text = statusStr;

	}

	public override void onClickRender ()
	{
		base.onClickRender ();
		StageLoading.create ();
		Invoke ("goKickScene", 0.05f);
	}


	private void goKickScene ()
	{
		//close the view
		GetComponentInParent<HighLightsView> ().GetComponent<Canvas> ().enabled = false;
		DontDestroyOnLoad (GetComponentInParent<HighLightsView> ().gameObject);

		ReplayManager.data = (data as LeagueReplayData).replay;
		GameSession.isReplay = true;
		UnityEngine.SceneManagement.SceneManager.LoadScene ("KickScene");
	}
}
