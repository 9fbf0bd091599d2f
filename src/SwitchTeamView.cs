/*
 * Shows a team-switch dialog listing candidate teams beside the user's current team and its
 * standing, and reports the chosen team id to a caller-supplied callback. create instantiates the
 * prefab and stores the teams and callback, which Start then uses to fill the list. A choice
 * records the id and starts the hide effect, while the callback fires only from OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SwitchTeamView : MonoBehaviour {

	public System.Action<int>callBack;
	List<TeamVO>teams;
	private int selectedTeamID;
	
	
	public static SwitchTeamView create(List<TeamVO>teams ,System.Action<int>callBack){
		Debug.LogWarning("MOST THREE TEAMS FOR SWITCHTEAMVIEW");
		GameObject skin = Resources.Load<GameObject>("ui/league/SwitchTeamView");
		GameObject go= GameObject.Instantiate(skin);
		SwitchTeamView view = go.GetComponent<SwitchTeamView>();
		view.teams = teams;
		view.callBack = callBack;
		return view;
	}
	
	void Start () {
		transform.GetComponentInChildren<SimpleVList>().dataProvider = DataProviderUtil.getDataProvier(teams);
		TeamRenderWithOrder teamRenderWithOrder =this.transform.Find("Panel/stay/TeamRenderWithOrder").GetComponent<TeamRenderWithOrder>();
		teamRenderWithOrder.data = TeamsConfigProxy.instance.getTeamVOByID(CookieForLeague.currentLeagueData.myTeam);
		this.transform.Find("Panel/stay/Text").GetComponent<Text> ().text = LM.getText("stay_",TeamsConfigProxy.instance.getTeamVOByID(CookieForLeague.currentLeagueData.myTeam).name);
	}
	
	public void onChooseTeam(TeamVO vo){
		this.selectedTeamID = vo.id;
		close();
	}
	
	void close(){
		GetComponentInChildren<UIZoomEffect>().hide(true);
	}
	
	/// <summary>
	/// The caller receives the id when the object is destroyed; with no choice made it gets 0, the
	/// default of selectedTeamID.
	/// </summary>
	void OnDestroy(){
		if(this.callBack!=null){
			this.callBack(this.selectedTeamID);
		}
		this.callBack = null;
	}
}
