using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One league table row; renderOrder is the 0-based table position.
/// </summary>
public class LeagueLeaderBoardRender : ARender
{
	protected override void refreshView ()
	{
		base.refreshView ();
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		TeamStatusVO team = data as TeamStatusVO;
		
		transform.Find("Panel/info/orderTxt").GetComponent<Text>().text = (this.renderOrder + 1).ToString();
		transform.Find("Panel/info/nameTxt").GetComponent<Text>().text = TeamsConfigProxy.instance.getTeamVOByID(team.id).nick;
		transform.Find("Panel/info/icon").GetComponent<Image>().sprite = Resources.Load<Sprite>(TeamsConfigProxy.instance.getTeamVOByID(team.id).icon);
		
		// Played is round - 1, since round is the next match to play; it assumes every team has
		// played the same number of games.
		transform.Find("Panel/pTxt").GetComponent<Text>().text = (vo.round - 1).ToString();
		transform.Find("Panel/wTxt").GetComponent<Text>().text = team.win.ToString();
		transform.Find("Panel/dTxt").GetComponent<Text>().text = team.draw.ToString();
		transform.Find("Panel/lTxt").GetComponent<Text>().text = team.lose.ToString();
		
		transform.Find("Panel/gfTxt").GetComponent<Text>().text = team.goals.ToString();
		transform.Find("Panel/gaTxt").GetComponent<Text>().text = team.beGoals.ToString();
		transform.Find("Panel/gdTxt").GetComponent<Text>().text = (team.goals - team.beGoals).ToString();
		
		transform.Find("Panel/ptsTxt").GetComponent<Text>().text = team.points.ToString();
		transform.Find("Panel").GetComponent<Image>().color = (team.id == vo.myTeam ? new Color(46f / 255f, 233f / 255f, 0f) : Color.white);
		// Relegation tint overrides the player's green; before round 2 nobody is tinted because
		// the table is still empty.
		if (StatisticsUtil.isInDegrade(team.id) &&  vo.round > 1)
		{
			transform.Find("Panel").GetComponent<Image>().color = (new Color(1f, 160f / 255f, 160f / 255f));
		}
		
		// Up arrow marks positions 1 to 3 and down arrow positions 16 and below, both hidden at
		// the start of a season.
		transform.Find("Panel/info/up").gameObject.SetActive(renderOrder + 1 <= 3 && vo.round > 1);
		transform.Find("Panel/info/down").gameObject.SetActive(renderOrder + 1 > 15 && vo.round > 1);
	}
}
