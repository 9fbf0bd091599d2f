using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using DG.Tweening;

public class LeagueMainView : MonoBehaviour
{
	public Button conferenceBtn;
	public Button startBtnBig;
	public List<Sprite> buffIcons = new List<Sprite>();
	public int buff = 0;

	private float hideDuration = 0.96f;
	private bool _isHide = false;
	private bool isToMatch = false;
	public static LeagueMainView create()
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/LeagueMainView");
		GameObject instance = Instantiate(prefab);
		LeagueMainView view = instance.GetComponent<LeagueMainView>();
		return view;
	}

	/// <summary>
	/// buff is 1-based into buffIcons; 0 means no buff and leaves the buttons as they are. Once set,
	/// the conference button hides and the start button shows the buff icon.
	/// </summary>
	public void setBuff(int buff)
	{
		LeagueSession.confrenceBuff = buff;
		this.buff = buff;
		if (buff >= 1)
		{
			startBtnBig.transform.Find("icon").GetComponent<Image>().sprite = this.buffIcons[buff - 1];
			conferenceBtn.gameObject.SetActive(false);
			startBtnBig.gameObject.SetActive(true);
		}else
		{
			
		}
	}

	void Start ()
	{
		GameSession.mode = GameMode.LEAGUE;
		// Opened without a loaded league, the last used one is restored.
		if (CookieForLeague.currentLeagueData == null)
		{
			CookieForLeague.setCurrentLeauge(CookieForLeague.lastUsedLeagueName);
			GameSession.mode = GameMode.LEAGUE;
		}
		
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
	
		Transform nextMatchContainer = transform.Find("Panel/nextMatch/info");
		if (vo.isSeasonEnd == false)
		{
			EncounterVO evo = EncounterUtil.getEncounterVO(vo.myTeam, vo.round);
			
			nextMatchContainer.Find("team1Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>(TeamsConfigProxy.instance.getTeamVOByID(evo.team1).icon);
			nextMatchContainer.Find("team2Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>(TeamsConfigProxy.instance.getTeamVOByID(evo.team2).icon);
			
			nextMatchContainer.Find("team1Icon/Text").GetComponent<Text>().text = TeamsConfigProxy.instance.getTeamVOByID(evo.team1).nick;
			nextMatchContainer.Find("team2Icon/Text").GetComponent<Text>().text = TeamsConfigProxy.instance.getTeamVOByID(evo.team2).nick;
			
			conferenceBtn.GetComponentInChildren<NeedShowConference>().refreshView(vo, evo);
			// The start button shows only when there is no conference offer to take first.
			startBtnBig.gameObject.SetActive(!conferenceBtn.gameObject.activeSelf);
			
			nextMatchContainer.gameObject.SetActive(true);
			
			// Restores a buff already chosen this round when the hub is rebuilt.
			setBuff(LeagueSession.confrenceBuff);
			
		}else
		{
			nextMatchContainer.gameObject.SetActive(false);
			
			// Season Ended
			conferenceBtn.gameObject.SetActive(false);
			startBtnBig.gameObject.SetActive(true);
			startBtnBig.GetComponentInChildren<Text>().text = LM.getText("nextSeason");
		}
		
		// Retirement is checked after the season-end branch so it overrides whatever that set.
		if (vo.retired)
		{
			nextMatchContainer.gameObject.SetActive(false);
			conferenceBtn.gameObject.SetActive(false);
			startBtnBig.gameObject.SetActive(true);
			startBtnBig.GetComponentInChildren<Text>().text = LM.getText("retired");
		}
		
		Transform topInfoGroup = transform.Find("Panel/top/");
		// Clamped because round runs past totalRounds once the season is over.
		topInfoGroup.Find("diff/infoTxt").GetComponent<Text>().text = LM.getText("roundAndSeasonInfo", vo.season, Mathf.Min(vo.round, TeamsConfigProxy.instance.totalRounds));
		topInfoGroup.Find("icon").GetComponent<Image>().sprite = Resources.Load<Sprite>(TeamsConfigProxy.instance.getTeamVOByID(vo.myTeam).icon);
		topInfoGroup.Find("nameTxt").GetComponent<Text>().text = LM.getText("nameAndAge_", vo.myPlayerName, vo.age);
		topInfoGroup.Find("goalTxt").GetComponent<Text>().text = LM.getText("goalAndAssist", vo.playerGoals,vo.playerAssists );
		topInfoGroup.GetComponentInChildren<DifficultyBar>().difficulty = vo.difficulty;
		
		transform.Find("Panel/btns/skillBtn/hint").gameObject.SetActive(vo.skillPoints > 0 && !vo.isSkillFull);
		transform.Find("Panel/btns/skillBtn/hint/Text").GetComponent<Text>().text = vo.skillPoints.ToString();
		
		// The ad reward is offered only when no skill points are left and skills aren't maxed.
		transform.Find("Panel/btns/skillBtn/ad").gameObject.SetActive(vo.skillPoints <= 0 && !vo.isSkillFull && CheckAwardADReady.isReady(vo));
		
		transform.Find("Panel/btns/skillBtn/Text").GetComponent<Text>().text = LM.getText("train") + "(" + vo.trainingTime + ")";
		transform.Find("Panel/nextMatch/info/timeTxt").GetComponent<Text>().text = LM.getText("round_", vo.round);
		
		if (ADManager.instance != null)
		{
			ADManager.instance.bannerVisible = true;
		}
	}

	public void onHistory()
	{
		// Every nav handler returns once closing has started, so a double tap can't build two
		// screens.
		if (_isHide) return;
		
		// The next screen is created once the hub's hide has run, since onClose destroys the hub
		// after that same delay.
		DelayCall.call(p => 
		               {
			LeagueHistoryView.create();
		}, hideDuration);
		
		onClose();
	}

	public void onSchedule()
	{
		if (_isHide) return;
		DelayCall.call(p =>
		               {
			LeagueScheduleView.create();
		}, hideDuration);

		onClose();
	}

	public void onScorer()
	{
		if (_isHide) return;
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		// At round 1 no match is played yet, so there are no scorers to show.
		if (vo.round == 1)
		{
			GameHint.create(LM.getText("noScorer"), Color.white);
			return;
		}

		DelayCall.call(p => 
		               {
			LeagueScorerView.create();
		}, hideDuration);

		onClose();
	}

	public void onLeaderBoard()
	{
		if (_isHide) return;
		DelayCall.call(p =>
		               {
			LeagueLeaderboardView.create();
		}, hideDuration);

		onClose();
	}

	public void onSKill()
	{
		if (_isHide) return;
		
		DelayCall.call(p => 
		               {
			SkillView.create();
		}, hideDuration);
		
		onClose();
	}

	public void onNextMatch()
	{
		if (_isHide) return;
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		if (vo.retired == true)
		{
			RetireView.create();
			return;
		}
		
		if (vo.isSeasonEnd == true)
		{
			onNextSeason();
			return;
		}
		
		// Unused training asks first; declining shakes the training button to point at it.
		if (vo.trainingTime > 0 && !vo.isSkillFull)
		{

			Alert.create(LM.getText("haveTrainAlert"), () =>
			             {
				confirmStartNextMatch();
				GAManager.LogEvent("league", "skipTraining", string.Empty, vo.trainingTime);
			}, () =>
			             {
				transform.Find("Panel/btns/skillBtn").transform.DOShakePosition(1.1f, 10f, 20, 90, false);
			}, true);
			return;
		}
		
		confirmStartNextMatch();
	}

	private void confirmStartNextMatch()
	{
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		EncounterVO evo = EncounterUtil.getEncounterVO(vo.myTeam, vo.round);
		DelayCall.call(p =>
		               {
			MatchSimulateView.create(evo, this.buff);
		}, hideDuration);

		onClose();

		// Must be read before the match changes trainingTime.
		GameSession.finishTrain = vo.trainingTime <= 0;
		// Keeps OnDestroy from hiding the banner when leaving for a match.
		isToMatch = true;
	}

	private void onNextSeason()
	{
		if (_isHide) return;
		DelayCall.call(p =>
		               {
			NextSeasonView.create();
		}, hideDuration);

		onClose();
	}

	public void onConference()
	{
		if (_isHide) return;
		ConferenceView.create(this);
	}

	public void onQuit()
	{
		if (_isHide) return;
		Alert.create(LM.getText("quitConfirmAlert"), ()=>
		             {
			onClose();
			DelayCall.call(p => 
			               {
				SceneManager.LoadScene("StartScene");
			}, hideDuration);
		}, null, true);
	}

	public void onClose()
	{
		_isHide = true;
		// Raycasts are cut first so no input reaches the hub while it hides.
		GetComponent<GraphicRaycaster>().enabled = false;
		
		var slides = GetComponentsInChildren<UISlideEffect>();
		for (int i = 0; i < slides.Length; i++)
		{
			slides[i].hide(false);
		}
		
		var zooms = GetComponentsInChildren<UIZoomEffect>();
		for (int i = 0; i < zooms.Length; i++)
		{
			zooms[i].hide(false);
		}
		
		DelayCall.call(p =>
		               {
			Destroy(gameObject);
		}, hideDuration);
	}

	private void OnDestroy()
	{
		if (ADManager.instance != null && !isToMatch)
		{
			ADManager.instance.bannerVisible = false;
		}
	}

	public void debugLeagueClass()
	{
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		vo.difficulty += 1;
		// Difficulty cycles 1 to 5 and back to 1.
		if (vo.difficulty > 5)
		{
			vo.difficulty = 1;
		}
		
		CookieForLeague.saveCurrentLeague();
		transform.GetComponentInChildren<DifficultyBar>().difficulty = vo.difficulty;
	}

	public void debugSkipMarch()
	{
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		
		// Past the last round there is no fixture, so nothing is simulated.
		if (vo.round > TeamsConfigProxy.instance.totalRounds) return;
		
		EncounterVO evo = EncounterUtil.getEncounterVO(vo.myTeam, vo.round);
		
		MatchResult result = QuickSimulateMatchUtil.getResult(evo.team1, evo.team2, vo.difficulty);
		
		result.assist =  Random.Range(0, 2);
		result.playerGoals = Random.Range(0, 5);
		(new SimulateLeftMatchsAndSaveCommand()).excute(result, vo.round);

		LeagueSession.confrenceBuff = ConferenceBuffEnum.NONE;
		// Start() is called by hand to redraw the hub with the new round.
		Start();
	}
	
	/// <summary>
	/// type 1 wins every match 1-0, -1 loses 0-1, any other value draws 1-1; loops until the last
	/// round is played.
	/// </summary>
	public void debugSkipAllMarch(int type)
	{
		while(true)
		{
			LeagueStatusVO vo = CookieForLeague.currentLeagueData;
			
			// The only exit; it relies on each save moving round forward.
			if (vo.round > TeamsConfigProxy.instance.totalRounds) break;
			
			EncounterVO evo = EncounterUtil.getEncounterVO(vo.myTeam, vo.round);
			
			MatchResult result = QuickSimulateMatchUtil.getResult(evo.team1, evo.team2, vo.difficulty);

			if (type == 1)
			{
				result.assist =  Random.Range(0, 2);
				result.playerGoals = Random.Range(0, 5);
				
				if (vo.myTeam == result.team1)
				{
					result.team1Goals = 1;
					result.team2Goals = 0;
				}else
				{
					result.team2Goals = 1;
					result.team1Goals = 0;
				}
			}else if (type == -1)
			{
				result.assist =  Random.Range(0, 2);
				result.playerGoals = Random.Range(0, 2);
				
				if (vo.myTeam == result.team1)
				{
					result.team1Goals = 0;
					result.team2Goals = 1;
				}else
				{
					result.team2Goals = 0;
					result.team1Goals = 1;
				}
			}else
			{
				result.assist =  Random.Range(0, 2);
				result.playerGoals = Random.Range(0, 2);
				
				if (vo.myTeam == result.team1)
				{
					result.team1Goals = 1;
					result.team2Goals = 1;
				}else
				{
					result.team2Goals = 1;
					result.team1Goals = 1;
				}
			}
			(new SimulateLeftMatchsAndSaveCommand()).excute(result, vo.round);

			LeagueSession.confrenceBuff = ConferenceBuffEnum.NONE;
			
		}
		Start();
	}
}
