/*
 * Season-end dialog with four panels, of which only one is shown. CHAMPION type picks by whether
 * the team finished first; any other type picks by top-scorer status. Closing a CHAMPION view when
 * the player scored chains into a PLAYER view; otherwise it returns to LeagueMainView. share
 * builds the same choice as share text.
 */
using UnityEngine;
using UnityEngine.UI;

public class SeasonEndView : MonoBehaviour {

	public SeasonEndEnum type;

	public static SeasonEndView create(SeasonEndEnum type){
		GameObject prefab = Resources.Load<GameObject> ("ui/league/SeasonEndView");
		GameObject go = GameObject.Instantiate (prefab);
		SeasonEndView view = go.GetComponent<SeasonEndView>();
		// Set right after instantiation, before Start reads it.
		view.type = type;
		return view;
	}

	void Start () {
		Transform panel = transform.Find ("Panel");
		// All panels are hidden first so only the chosen one shows.
		panel.Find ("championView").gameObject.SetActive (false);
		panel.Find ("noChampionView").gameObject.SetActive (false);
		panel.Find ("topScorerView").gameObject.SetActive (false);
		panel.Find ("noTopScorerView").gameObject.SetActive (false);
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		if (type == SeasonEndEnum.CHAMPION) {
			if (StatisticsUtil.teamOrder == 1) {
				panel.Find ("championView").gameObject.SetActive (true);
				panel.Find ("championView/Text").GetComponent<Text> ().text = LM.getText ("isChampion", TeamsConfigProxy.instance.getTeamVOByID(vo.myTeam).name);
			} else {
				panel.Find ("noChampionView").gameObject.SetActive (true);
				panel.Find ("noChampionView/Text").GetComponent<Text> ().text = LM.getText ("isNotChampion", TeamsConfigProxy.instance.getTeamVOByID(vo.myTeam).name, StatisticsUtil.teamOrder);
			}
		} else {
			if (StatisticsUtil.isTopScorer) {
				panel.Find ("topScorerView").gameObject.SetActive (true);
				panel.Find ("topScorerView/Text").GetComponent<Text> ().text = LM.getText ("isTopScorer", vo.playerGoals, vo.playerAssists);
			} else {
				panel.Find ("noTopScorerView").gameObject.SetActive (true);
				panel.Find ("noTopScorerView/Text").GetComponent<Text> ().text = LM.getText ("isNotTopScorer", vo.playerGoals, vo.playerAssists);
			}
		}
	}

	public void onClose(){
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		// Hides with a zoom, then creates the next view and destroys this one after 0.8 s.
		if (type == SeasonEndEnum.CHAMPION && vo.playerGoals > 0) {

			GetComponentInChildren<UIZoomEffect> ().hide (false);
			DelayCall.call((p)=>{
				SeasonEndView.create (SeasonEndEnum.PLAYER);
				Destroy (this.gameObject);
			},0.8f);
		} else {
			GetComponentInChildren<UIZoomEffect> ().hide (false);
			DelayCall.call((p)=>{
				LeagueMainView.create ();
				Destroy (this.gameObject);
			},0.8f);
		}
	}

	public void share(){
		string content = string.Empty;
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		if (type == SeasonEndEnum.CHAMPION) {
			if (StatisticsUtil.teamOrder == 1) {
				content = LM.getText ("isChampionShare", TeamsConfigProxy.instance.getTeamVOByID(vo.myTeam).name);
			} else {
				content = LM.getText ("isNotChampionShare", TeamsConfigProxy.instance.getTeamVOByID(vo.myTeam).name, StatisticsUtil.teamOrder);
			}
		} else {
			if (StatisticsUtil.isTopScorer) {
				content = LM.getText ("isTopScorerShare", vo.playerGoals, vo.playerAssists);
			} else {
				content = LM.getText ("isNotTopScorerShare", vo.playerGoals, vo.playerAssists);
			}
		}

		FBManager.instance.FBShare (LM.getText ("seasonEndShareTitle"), content);
	}
}
