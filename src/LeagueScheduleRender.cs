/*
 * Fills one row of a team's schedule: the week label, both teams' icons and nicknames, and, for a
 * finished match, the score. The score background is tinted win, lose or draw from the point of
 * view of the team selected in the parent LeagueScheduleView.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeagueScheduleRender : ARender {
    override protected void refreshView() {
        base.refreshView();
        LeagueStatusVO currentData = CookieForLeague.currentLeagueData;
        ScheduleVO vo = data as ScheduleVO;
        // renderOrder counts from zero, so the first row shows week 1.
        transform.Find("Panel/roundTxt").GetComponent<Text>().text = LM.getText("week_", (renderOrder + 1).ToString());

        Transform infoPlane = transform.Find("Panel/info");

        infoPlane.Find("team1Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>(TeamsConfigProxy.instance.getTeamVOByID(vo.team1).icon);
        infoPlane.Find("team1Icon/nameTxt").GetComponent<Text>().text = TeamsConfigProxy.instance.getTeamVOByID(vo.team1).nick;

        infoPlane.Find("team2Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>(TeamsConfigProxy.instance.getTeamVOByID(vo.team2).icon);
        infoPlane.Find("team2Icon/nameTxt").GetComponent<Text>().text = TeamsConfigProxy.instance.getTeamVOByID(vo.team2).nick;



        if (vo.isDone) {
            transform.Find("Panel/scoreInfo/scoreTxt").GetComponent<Text>().text = vo.team1Goals + " - " + vo.team2Goals;
            // Read from the parent view on each refresh, so the rows must be refreshed after
            // selectedTeam changes.
            int selectedTeam = GetComponentInParent<LeagueScheduleView>().selectedTeam;

            Color resultColor = winColor;

            // If the selected team is not team1, the else branch treats it as team2. Example:
            // selected team 7 with team1=4, team2=7 and a score of 2 - 1 gives team1Goals >
            // team2Goals, so the tint is loseColor.
            if (vo.team1 == selectedTeam) {
                if (vo.team1Goals < vo.team2Goals) {
                    resultColor = loseColor;
                }
            }
            else {
                if (vo.team1Goals > vo.team2Goals) {
                    resultColor = loseColor;
                }
            }

            // Checked last so a draw overrides the win/lose colour whichever side was selected.
            if (vo.team2Goals == vo.team1Goals) {
                resultColor = drawColor;
            }

            transform.Find("Panel/scoreInfo").GetComponent<Image>().color = resultColor;
        }
        else {
            transform.Find("Panel/scoreInfo/scoreTxt").GetComponent<Text>().text = string.Empty;
            // Transparent white hides the score background for matches not yet played.
            transform.Find("Panel/scoreInfo").GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
        }
    }

    /// <summary>
    /// Public colours the component applies to the score background.
    /// </summary>
    public Color winColor;
    public Color loseColor;
    public Color drawColor;

}
