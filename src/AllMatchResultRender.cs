/*
 * Fills one row of the match results list from a MatchResult. For each of the two teams it looks
 * up the team record by id to set the crest sprite and name, then writes that team's goal count.
 */
using UnityEngine;
using UnityEngine.UI;

public class AllMatchResultRender : ARender{


    protected override void refreshView()
    {
        base.refreshView();
        var currentLeagueData = CookieForLeague.currentLeagueData;
        var data1 = data as MatchResult;

        Transform info = transform.Find("Panel/info");
        // getTeamVOByID is called separately for each team's icon and name, and both calls read
        // the same record.
        info.Find("team1Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>(TeamsConfigProxy.instance.getTeamVOByID(data1.team1).icon);
        info.Find("team1Icon/nameTxt").GetComponent<Text>().text = TeamsConfigProxy.instance.getTeamVOByID(data1.team1).name;
        info.Find("team1Icon/goalTxt").GetComponent<Text>().text = data1.team1Goals.ToString();

        info.Find("team2Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>(TeamsConfigProxy.instance.getTeamVOByID(data1.team2).icon);
        info.Find("team2Icon/nameTxt").GetComponent<Text>().text = TeamsConfigProxy.instance.getTeamVOByID(data1.team2).name;
        info.Find("team2Icon/goalTxt").GetComponent<Text>().text = data1.team2Goals.ToString();
    }
}
