/*
 * Builds the end-of-season dialog from the saved league data. On Start it picks one of three
 * outcomes (promotion, relegation or staying) from the team's final position and the difficulty,
 * shows the matching text and a difficulty preview, and prepares the transfer candidates. The
 * picked team lives in selectedTeam, which changes only through the transfer picker callback. onOk
 * hands that team and the adjusted difficulty to InitNextSeasonCommand. _status (1 up, -1 down, 0
 * normal) carries the outcome from the display step to the confirm step and to NewTeamsView, which
 * gets the team lists from before and after the re-init.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class NextSeasonView : MonoBehaviour
{
	private Text _text;
	private int _status;
	private SimpleVList teamList;
	private Text _transterLabel;
	/// <summary>
	/// Snapshot of the league's teams taken in Start, before the next season is initialized; the
	/// list constructor copies the elements.
	/// </summary>
	public List<int> oldTeams = new List<int>();
	public List<int> newTeams = new List<int>();
	private List<TeamVO> interstringTeams;
	private int selectedTeam;

	void Start()
	{
		// Without a league name, slot 0 is used before currentLeagueData is read.
		if (string.IsNullOrEmpty(CookieForLeague.current_league_name))
		{
			CookieForLeague.current_league_name = CookieForLeague.getNameBySlotIndex(0);
		}
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		oldTeams = new List<int>(vo.getCurrentTeams());
		teamList = transform.Find("Panel/teamPart/teamList").GetComponent<SimpleVList>();
		teamList.gameObject.SetActive(false);
		_transterLabel = transform.Find("Panel/teamPart/Text").GetComponent<Text>();
		_transterLabel.gameObject.SetActive(false);
		_text = transform.Find("Panel/Text").GetComponent<Text>();
		int endOrder = StatisticsUtil.teamOrder;
		// Promotion is checked first: top three promote only below difficulty 5, so third place at
		// difficulty 5 falls through to the relegation check and then to normal. Relegation needs
		// a difficulty above 1.
		if (endOrder <= 3 && vo.difficulty < 5)
		{
			showUpgrade(vo);
		}
		else if (StatisticsUtil.isInDegrade(vo.myTeam) && vo.difficulty > 1)
		{
			showDowngrade(vo);
		}
		else 
		{
			showNormal(vo);
		}

		// Runs after the outcome branch and overwrites its text, but _status keeps the outcome
		// value.
		if (vo.age >= 48)
		{
			showTooOld(vo);
		}

		selectedTeam = vo.myTeam;
		refreshMyTeam(vo.myTeam);

		// Must come after the show methods, because it reads _status to drop the top-scorer picks
		// on relegation.
		setInterestingTeams(vo);
	}

	private void showNormal(LeagueStatusVO vo)
	{
		_status = 0;
		// Difficulty 5 is the top level, so it gets its own normal-season text.
		if (vo.difficulty==5)
		{
			_text.text = LM.getText("normalSeason2", StatisticsUtil.teamOrder);
		}
		else
		{
			_text.text = LM.getText("normalSeason", StatisticsUtil.teamOrder);
		}
		
		GetComponentInChildren<DifficultyBar>().difficulty = vo.difficulty;
	}

	private void showUpgrade(LeagueStatusVO vo)
	{
		_status = 1;
		_text.text = LM.getText("upSeason", StatisticsUtil.teamOrder);
		// The bar previews next season's level, not the current one.
		GetComponentInChildren<DifficultyBar>().difficulty = vo.difficulty + 1;
	}

	private void showDowngrade(LeagueStatusVO vo)
	{
		_status = -1;
		_text.text = LM.getText("downSeason", StatisticsUtil.teamOrder);
		GetComponentInChildren<DifficultyBar>().difficulty = vo.difficulty - 1;
	}

	private void showTooOld(LeagueStatusVO vo)
	{
		_text.text = LM.getText("tooOld");
		transform.Find("Panel/teamPart").gameObject.SetActive(false);
		transform.Find("Panel/okBtn").gameObject.SetActive(false);
		GetComponentInChildren<DifficultyBar>().difficulty = vo.difficulty;
		transform.Find("Panel/class").gameObject.SetActive(false);
	}

	/// <summary>
	/// Collects transfer candidates. A top scorer gets joinable special teams that are not their
	/// own and not being relegated, plus the first non-special team in getSortedTeams order. On
	/// relegation those picks are dropped. Random mid-table teams then fill the list up to four.
	/// </summary>
	private void setInterestingTeams(LeagueStatusVO vo)
	{
		var res = new List<TeamVO>();

		if (StatisticsUtil.isTopScorer)
		{
			//add special teams
			List<int> teams = vo.getCurrentTeams().FindAll(p => (TeamsConfigProxy.instance.getTeamVOByID(p).isSpecialTeam && TeamsConfigProxy.instance.getTeamVOByID(p).canJoin));
			teams.ForEach(p=>{
				if(p!=vo.myTeam && !StatisticsUtil.isInDegrade(p))
				{
					res.Add(TeamsConfigProxy.instance.getTeamVOByID(p));
				}
			});

			//add good team.
			var addGoodTeam = false;
			// addGoodTeam stops the scan after the first team that qualifies.
			StatisticsUtil.getSortedTeams().ForEach(p=>{
				if (!addGoodTeam && p.id != vo.myTeam && res.FindIndex(p1 => p.id == p1.id) < 0 && !TeamsConfigProxy.instance.getTeamVOByID(p.id).isSpecialTeam)
				{
					res.Add(TeamsConfigProxy.instance.getTeamVOByID(p.id));
					addGoodTeam = true;
				}
			});
		}

		var sortedTeams = StatisticsUtil.getSortedTeams();
		List<int> notStrongTeams = new List<int>();

		if(_status == -1)
		{
			res.Clear();
		}
		var sortedTeamsByStrength = new List<int>(vo.getCurrentTeams());
		// Comparator sorts strongest first; equal strength keeps relative order undefined.
		sortedTeamsByStrength.Sort((p1,p2)=>{
			if(TeamsConfigProxy.instance.getTeamVOByID(p1).strength > TeamsConfigProxy.instance.getTeamVOByID(p2).strength){
				return -1;
			}else if(TeamsConfigProxy.instance.getTeamVOByID(p1).strength < TeamsConfigProxy.instance.getTeamVOByID(p2).strength){
				return 1;
			}
			return 0;
		});

		// Index 3 or more excludes the top three by both standings and strength, along with own,
		// special, relegated and already chosen teams.
		notStrongTeams = vo.getCurrentTeams().FindAll(p => (p != vo.myTeam && !TeamsConfigProxy.instance.getTeamVOByID(p).isSpecialTeam && !StatisticsUtil.isInDegrade(p) && res.FindIndex(kk => kk.id == p) < 0 && sortedTeams.FindIndex(tt => p == tt.id) >= 3 && sortedTeamsByStrength.FindIndex(tt => p == tt) >= 3));


		// Example: one pick already in res and ten candidates gives c = min(10, 3) = 3. Removing
		// each drawn index keeps the draws free of duplicates.
		for (int i = 0, c = Mathf.Min(notStrongTeams.Count, 4 - res.Count); i < c; i++)
		{
			int index = UnityEngine.Random.Range(0, notStrongTeams.Count);
			res.Add(TeamsConfigProxy.instance.getTeamVOByID(notStrongTeams[index]));
			notStrongTeams.RemoveAt(index);
		}

		interstringTeams = res;
	}

	public static NextSeasonView create()
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/NextSeasonView");
		GameObject go = GameObject.Instantiate(prefab);
		NextSeasonView view = go.GetComponent<NextSeasonView>();

		return view;
	}

	public void onOk()
	{
		// The callback runs only when the alert is confirmed.
		Alert.create(LM.getText("confirmNextSeason_", TeamsConfigProxy.instance.getTeamVOByID(selectedTeam).name), () =>
			{
				LeagueStatusVO vo = CookieForLeague.currentLeagueData;
				GAManager.LogEvent("league", "changeTeam", "from " + vo.myTeam + " to " + selectedTeam + "  status: " + _status, StatisticsUtil.teamOrder);
				string info = "season " + vo.season + "  level: " + vo.difficulty + "  goal: " + vo.playerGoals + "  assist: " + vo.playerAssists + "  order: " + StatisticsUtil.teamOrder + "  scorer: " + StatisticsUtil.scorerOrder+ "  skills:" + StatisticsUtil.totalSkills;
				if (_status == 1)
				{
					GAManager.LogEvent("league", "nextSeasonUp", info, StatisticsUtil.teamOrder);
					// Difficulty moves by one, matching what the difficulty bar previewed.
					new InitNextSeasonCommand().excute(selectedTeam , vo.difficulty + 1);
				}
				else if (_status == -1)
				{
					GAManager.LogEvent("league", "nextSeasonDown", info, StatisticsUtil.teamOrder);
					new InitNextSeasonCommand().excute(selectedTeam , vo.difficulty - 1);
				}
				else
				{
					GAManager.LogEvent("league", "nextSeasonNormal", info, StatisticsUtil.teamOrder);
					new InitNextSeasonCommand().excute(selectedTeam , vo.difficulty);
				}
				// Read after excute, so it reflects the newly initialized season.
				newTeams = new List<int>(vo.getCurrentTeams());
				onClose();
				// Blocks further clicks while the closing animation and delayed NewTeamsView run.
				GetComponentInParent<GraphicRaycaster>().enabled = false;

			}, null,true);
	}

	public void onRetire(){
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		// At 48 or older the ok button is hidden, so retirement goes through without asking.
		if (vo.age >= 48)
		{
			confirmRetire();
		}
		else
		{
			Alert.create(LM.getText("retireAlert"), confirmRetire, null,true);
		}

	}

	void confirmRetire()
	{
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		string info = "season " + vo.season + "  level: " + vo.difficulty + "  goal: " + vo.playerGoals + "  assist: " + vo.playerAssists + "  order: " + StatisticsUtil.teamOrder + "  scorer: " + StatisticsUtil.scorerOrder;
		GAManager.LogEvent("league", "retire", info, StatisticsUtil.teamOrder);
		// retired is set before the command runs with difficulty 5.
		vo.retired = true;
		new InitNextSeasonCommand().excute(vo.myTeam, 5);
		onClose();
	}

	void toggleTeamList()
	{
		// Hides this canvas while the picker is open; onTransferFinish turns it back on.
		GetComponentInParent<Canvas>().enabled = false;
		SwitchTeamView.create(interstringTeams, onTransferFinish);
	}

	public void onChooseTeam()
	{
		toggleTeamList();
	}

	void onSelectTeam(int id)
	{
		selectedTeam = id;
		Debug.Log("selected team " + selectedTeam);
		refreshMyTeam(selectedTeam);
	}

	void refreshMyTeam(int team)
	{
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		transform.Find("Panel/teamPart/selectedTeam/Button/icon").GetComponent<Image>().sprite = Resources.Load<Sprite>(TeamsConfigProxy.instance.getTeamVOByID(team).icon);
	}

	void onClose()
	{
        // NewTeamsView opens 0.85 s later, letting the zoom-out play first.
        DelayCall.call(p =>
        {
            NewTeamsView.create(oldTeams, newTeams, _status);
        }, 0.85f);

		GetComponentInChildren<UIZoomEffect>().hide(true);
	}

    void onTransferFinish(int teamID)
    {
        GetComponentInParent<Canvas>().enabled = true;
        // Panel restarts at alpha 0 and fades in over 0.65 s after a 0.1 s delay.
        transform.Find("Panel").GetComponent<CanvasGroup>().alpha = 0f;
        transform.Find("Panel").GetComponent<CanvasGroup>().DOFade(1f, 0.65f).SetDelay(0.1f);
        onSelectTeam(teamID);
        SoundManager.playSound(SoundManager.instance.slide);
    }
}
