/*
 * Pre-match conference popup for the current league round. Start works out the opponent from the
 * round's encounter, fills in the question and both teams' icons and names, and hides the league
 * main view and the ad banner. OnDestroy undoes this and fades the main view back in. Choosing an
 * answer sets the main view's buff and closes the popup through its zoom and slide effects.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ConferenceView : MonoBehaviour
{
	public static ConferenceView instance;
    public LeagueMainView mainView;

	public static ConferenceView create(LeagueMainView v)
	{
        GameObject perfab = Resources.Load<GameObject>("ui/league/ConferenceView");
		GameObject go = Instantiate(perfab);
        ConferenceView view = go.GetComponent<ConferenceView>();
        view.mainView = v;
        return view;
	}

	void Start()
	{
		instance = this;
        LeagueStatusVO currentLeagueVO = CookieForLeague.currentLeagueData;
        EncounterVO encounterVO = EncounterUtil.getEncounterVO(currentLeagueVO.myTeam,currentLeagueVO.round);
        // The rival is whichever side of the encounter is not the player's team.
        int rivalID = currentLeagueVO.myTeam == encounterVO.team1? encounterVO.team2:encounterVO.team1;
        transform.Find("Panel/Text").GetComponent<Text>().text = LM.getText("conferenceQuestion_", TeamsConfigProxy.instance.getTeamVOByID(rivalID).name);
        mainView.GetComponentInChildren<BackWhenClickESC>().enabled = false;
        mainView.GetComponent<Canvas>().enabled = false;
        transform.Find("Panel/middle/team1").GetComponent<Image>().sprite = Resources.Load<Sprite>(TeamsConfigProxy.instance.getTeamVOByID(encounterVO.team1).icon);
        transform.Find("Panel/middle/team2").GetComponent<Image>().sprite = Resources.Load<Sprite>(TeamsConfigProxy.instance.getTeamVOByID(encounterVO.team2).icon);
        // From round 6 on, each name also shows the team's standing; for example, a nick with
        // order 3 reads "nick(3)".
        if (currentLeagueVO.round >= 6)
        {
            transform.Find("Panel/middle/team1").GetComponentInChildren<Text>().text = TeamsConfigProxy.instance.getTeamVOByID(encounterVO.team1).nick + "(" + StatisticsUtil.getTeamOrder(encounterVO.team1) + ")";
            transform.Find("Panel/middle/team2").GetComponentInChildren<Text>().text = TeamsConfigProxy.instance.getTeamVOByID(encounterVO.team2).nick + "(" + StatisticsUtil.getTeamOrder(encounterVO.team2) + ")";
        }else
        {
            transform.Find("Panel/middle/team1").GetComponentInChildren<Text>().text = TeamsConfigProxy.instance.getTeamVOByID(encounterVO.team1).nick;
            transform.Find("Panel/middle/team2").GetComponentInChildren<Text>().text = TeamsConfigProxy.instance.getTeamVOByID(encounterVO.team2).nick;
        }

        if (ADManager.instance != null)
        {
            ADManager.instance.bannerVisible = false;
        }

	}

    void OnDestroy()
    {
        // Without a main view there is nothing to restore.
        if (mainView == null)
        {
            return;
        }
        mainView.GetComponentInChildren<BackWhenClickESC>().enabled = true;
        mainView.GetComponent<Canvas>().enabled = true;
        // Alpha is set to 0 first so the half-second fade to 1 starts from invisible.
        mainView.GetComponent<Canvas>().GetComponentInChildren<CanvasGroup>().alpha = 0;
        mainView.GetComponent<Canvas>().GetComponentInChildren<CanvasGroup>().DOFade(1, 0.5f);
        if (ADManager.instance != null)
        {
            ADManager.instance.bannerVisible = true;
        }
    }

	public void onSelectAnswer(int dex)
    {
        if (mainView != null)
        {
            // Answers 1, 2 and 3 map to middle, defence and attack. Any other index leaves the
            // buff as it was but still closes the popup.
            if (dex == 1)
            {
                mainView.setBuff(ConferenceBuffEnum.MIDDLE);
            }
            else if (dex == 2)
            {
                mainView.setBuff(ConferenceBuffEnum.DEFENCE);
            }
            else if (dex == 3)
            {
                mainView.setBuff(ConferenceBuffEnum.ATTACK);
            }
            Debug.Log("selecte answer " + mainView.buff);
        }
        onClose();
    }

	public void onClose()
	{
		// Closing only starts the hide effects and does not destroy the object here.
		GetComponentInChildren<UIZoomEffect>().hide(true);
        GetComponentInChildren<UISlideEffect>().hide(false);
        SoundManager.playSound(SoundManager.instance.btnClick);
    }
}
