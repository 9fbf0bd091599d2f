/*
 * Drives the league screens: making, loading and continuing careers, the hub's views, training,
 * kits and the change of season. EnterLeague stars challenge page 5 so that the start page's
 * Button2 opens the league, and it lets a test save careers in Play.Start's setup first. Hub then
 * continues the last career onto the hub, and most tests start there. Saved data is checked
 * through CookieForLeague under the key NEW_LEAGUE_DATA followed by the slot index plus one.
 */
using System;
using Object = UnityEngine.Object;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LeagueScreenTests
{
	/// <summary>A career made as the slot screen makes it: slot 0, team 10, a striker.</summary>
	internal static void SavedCareer(int slot = 0, string name = "Tester", int difficulty = 1)
	{
		// Slot 0 is saved under NEW_LEAGUE_DATA1 and shows as slot1 on the slot screen. With
		// SavedCareer(2, "Third"), for example, the career goes to NEW_LEAGUE_DATA3, so slot2
		// stays empty.
		new InitLeagueStatusCommand().excute(slot, 10, name, 20, difficulty, 1);
		CookieForLeague.setCurrentLeauge(slot);
	}

	/// <summary>The game with challenge page 5 starred, as play saves it, opened on the league's menu.</summary>
	static void EnterLeague(Action prepare = null)
	{
		// The setup runs as the game starts, before the start page reads the stars or the saved
		// careers.
		Play.Start(() =>
		{
			Cookie.setPageStar(5, 1);
			prepare?.Invoke();
		});
		Play.Do("wait 2");
		Play.Do("click Button2");
		Play.Do("wait 1.5");
		Assert.Equal("LeagueScene", SceneManager.GetActiveScene().name);
	}

	/// <summary>The last career continued, on the hub.</summary>
	internal static void Hub(Action prepare = null)
	{
		// With no prepare given, a default career is saved, so continueBtn has something to load.
		EnterLeague(prepare ?? (() => SavedCareer()));
		Play.Do("click continueBtn");
		Play.Do("wait 1.5");
		Assert.NotNull(GameObject.Find("LeagueMainView(Clone)"));
	}

	static void HubButton(string button)
	{
		Play.Do("click btns/" + button);
		Play.Do("wait 1.5");
	}

	static string Text(string path) => GameObject.Find(path).GetComponent<Text>().text;

	[Fact]
	public void ANewCareerIsMadeThroughItsScreensAndOpensOnTheHub()
	{
		EnterLeague();
		// No saved career yet, so there is no career to continue.
		Assert.DoesNotContain("continueBtn", Play.Do("show"));
		Assert.Equal(GameMode.LEAGUE, GameSession.mode);
		Play.Do("click newBtn");
		Play.Do("wait 1.5");
		Assert.Contains("LeagueTutoView", Play.Do("show"));
		Play.Do("click LeagueTutoView(Clone)/Panel/okBtn");
		Play.Do("wait 1.5");
		Play.Do("type nameInput Tester");
		Play.Do("click addAgeBtn");
		// The two clicks must bring the age to 19, as saved below.
		Play.Do("click addAgeBtn");
		Play.Do("click teamBtn");
		Play.Do("wait 1");
		// The sixth team in the list is team 5, whose name is checked next.
		Play.Do("click TeamRenderForStartLeague(Clone)[5]");
		Play.Do("click SelectTeamView(Clone)/Panel/okBtn");
		Play.Do("wait 1");
		Assert.Equal("Silver Sharks", Text("InitLeagueView(Clone)/Panel/teamNameTxt"));
		Play.Do("click InitLeagueView(Clone)/btnBg/nextBtn");
		Play.Do("wait 1.5");
		// The type2 preset sets the career's skills, its power taken from
		// BasicSkillTypes.type2[0].
		Play.Do("click type2");
		Play.Do("click ChooseSkillView(Clone)/btnBg/nextBtn");
		Play.Do("wait 1.5");
		// An empty slot saves at once, with no overwrite alert, and becomes the last used career.
		Play.Do("click slot2");
		Play.Do("wait 1.5");
		var vo = CookieForLeague.getLeagueData("NEW_LEAGUE_DATA2");
		Assert.Equal("Tester", vo.myPlayerName);
		Assert.Equal(19, vo.age);
		Assert.Equal(5, vo.myTeam);
		Assert.Equal(BasicSkillTypes.type2[0], vo.skill.power);
		Assert.Equal("NEW_LEAGUE_DATA2", CookieForLeague.lastUsedLeagueName);
		Assert.Contains("text LeagueNewsView(Clone)/Panel/Text: Tester", Play.Do("show"));
		Play.Do("click LeagueNewsView(Clone)/Panel");
		Play.Do("wait 1.5");
		Assert.Equal(LM.getText("nameAndAge_", "Tester", 19), Text("LeagueMainView(Clone)/Panel/top/nameTxt"));
	}

	[Fact]
	public void TheNewCareerScreensMendAnEmptyNameAndAnAgeOutOfRangeAndAskBeforeOverwritingASlot()
	{
		EnterLeague(() => SavedCareer(0, "Old"));
		Play.Do("click newBtn");
		Play.Do("wait 1.5");
		Play.Do("click LeagueTutoView(Clone)/Panel/okBtn");
		Play.Do("wait 1.5");
		// An age of 40 is brought down to 25, the top of the range.
		Play.Do("type ageInput 40");
		Assert.Contains("input InitLeagueView(Clone)/Panel/age/ageInput: 25", Play.Do("show"));
		// The first press fills the empty name with "Hunter" and stays on the screen; the second
		// press goes on.
		Play.Do("click InitLeagueView(Clone)/btnBg/nextBtn");
		Assert.Contains("input InitLeagueView(Clone)/Panel/name/nameInput: Hunter", Play.Do("show"));
		Assert.NotNull(GameObject.Find("InitLeagueView(Clone)"));
		Play.Do("click InitLeagueView(Clone)/btnBg/nextBtn");
		Play.Do("wait 1.5");
		Play.Do("click ChooseSkillView(Clone)/btnBg/nextBtn");
		Play.Do("wait 1.5");
		// Slot1 holds the "Old" career, so the save asks first. Cancel keeps it, and okBtn
		// overwrites it.
		Play.Do("click slot1");
		Assert.Contains("text Alert(Clone)/Panel/Text: " + LM.getText("saveAlert"), Play.Do("show"));
		Play.Do("click Alert(Clone)/Panel/btns/cancelBtn");
		Assert.Equal("Old", CookieForLeague.getLeagueData("NEW_LEAGUE_DATA1").myPlayerName);
		Play.Do("click slot1");
		Play.Do("click Alert(Clone)/Panel/btns/okBtn");
		Play.Do("wait 1");
		var vo = CookieForLeague.getLeagueData("NEW_LEAGUE_DATA1");
		Assert.Equal("Hunter", vo.myPlayerName);
		Assert.Equal(25, vo.age);
	}

	[Fact]
	public void TheLastCareerContinuesOnTheHub()
	{
		EnterLeague(() => SavedCareer());
		// The continue button shows the player's name, two spaces, then season 1, round 1.
		Assert.Contains("text LeagueCreateOrLoadView/Panel/continueBtn/infoTxt: Tester  " + LM.getText("roundAndSeasonInfo", 1, 1), Play.Do("show"));
		Play.Do("click continueBtn");
		Play.Do("wait 1.5");
		Assert.Equal(LM.getText("nameAndAge_", "Tester", 20), Text("LeagueMainView(Clone)/Panel/top/nameTxt"));
		Assert.Equal("NEW_LEAGUE_DATA1", CookieForLeague.current_league_name);
	}

	[Fact]
	public void ASavedSlotIsLoadedAndAnEmptyOneIsNot()
	{
		EnterLeague(() => { SavedCareer(0, "First"); SavedCareer(2, "Third"); });
		Play.Do("click loadBtn");
		Play.Do("wait 1.5");
		string show = Play.Do("show");
		Assert.Contains("text ChooseDataSlotView(Clone)/Panel/slots/slot1/nameTxt: First", show);
		Assert.Contains("text ChooseDataSlotView(Clone)/Panel/slots/slot2/noDataLabel", show);
		Play.Do("click slot2");
		Play.Do("wait 1.5");
		Assert.NotNull(GameObject.Find("ChooseDataSlotView(Clone)"));
		Play.Do("click slot1");
		Play.Do("wait 1.5");
		Assert.Equal("First", CookieForLeague.currentLeagueData.myPlayerName);
		Assert.Equal(LM.getText("nameAndAge_", "First", 20), Text("LeagueMainView(Clone)/Panel/top/nameTxt"));
	}

	[Fact]
	public void TheFixturesOfATeamAreListedAndAnotherTeamCanBePicked()
	{
		Hub();
		HubButton("scheduleBtn");
		// 38 fixtures, one against each of the other 19 teams twice.
		Assert.Equal(38, Object.FindObjectsOfType<LeagueScheduleRender>().Length);
		Play.Do("click top/icon");
		Play.Do("wait 0.5");
		// Any team other than the career's own team 10.
		var other = Object.FindObjectsOfType<TeamRender>().First(r => ((TeamVO)r.data).id != 10);
		Play.Do("click " + Host.PathOf(other.gameObject));
		Play.Do("wait 2.5");
		var vo = CookieForLeague.currentLeagueData;
		// After the pick, every listed fixture has the picked team on one side.
		Assert.All(Object.FindObjectsOfType<LeagueScheduleRender>(), r => Assert.Contains(((TeamVO)other.data).id, new[] { ((ScheduleVO)r.data).team1, ((ScheduleVO)r.data).team2 }));
		Play.Do("click LeagueScheduleView(Clone)/bottom/backBtn");
		Play.Do("wait 1.5");
		Assert.NotNull(GameObject.Find("LeagueMainView(Clone)"));
	}

	[Fact]
	public void TheTableListsTheTwentyTeamsByPoints()
	{
		Hub(() =>
		{
			SavedCareer();
			// The career's first match is recorded as a 3-0 win before the hub loads.
			new SimulateLeftMatchsAndSaveCommand().excute(LeagueTests.MyMatch(CookieForLeague.currentLeagueData, 3, 0), 1);
		});
		HubButton("leaderBoardBtn");
		var rows = Object.FindObjectsOfType<LeagueLeaderBoardRender>();
		Assert.Equal(20, rows.Length);
		// Rows are read in screen order, and the top one has the 3 points of a win.
		var first = (TeamStatusVO)rows.OrderBy(r => r.transform.GetSiblingIndex()).First().data;
		Assert.Equal(3, first.points);
		Assert.Contains(rows, r => ((TeamStatusVO)r.data).id == 10 && ((TeamStatusVO)r.data).points == 3);
	}

	[Fact]
	public void TopScorersAreShownAfterTheFirstRoundAndAHintBefore()
	{
		Hub();
		HubButton("scorerBtn");
		// Before any match is played, a hint is shown instead of a list.
		Assert.Contains("text GameHint(Clone)/Panel/Text: " + LM.getText("noScorer"), Play.Do("show"));

		Hub(() =>
		{
			SavedCareer();
			// The player scores 2 of his team's goals, so he heads the scorer list with 2.
			new SimulateLeftMatchsAndSaveCommand().excute(LeagueTests.MyMatch(CookieForLeague.currentLeagueData, 2, 0, playerGoals: 2), 1);
		});
		HubButton("scorerBtn");
		Assert.Contains(LM.getText("playerGA_g", "Tester", 2), Play.Do("show"));
		Play.Do("click LeagueScorerView(Clone)/bottom/backBtn");
		Play.Do("wait 1.5");
		Assert.NotNull(GameObject.Find("LeagueMainView(Clone)"));
	}

	[Fact]
	public void TheCareerHistoryShowsTheSeasonAndAnAchievementsDetails()
	{
		Hub();
		HubButton("historyBtn");
		// A new career has a single season in its history.
		Assert.Single(Object.FindObjectsOfType<LeagueHistoryRender>());
		Play.Do("click a1");
		Play.Do("wait 0.5");
		string show = Play.Do("show");
		Assert.Contains("text AchievementIntroView(Clone)/Panel/nameInfo/nameTxt: " + LM.getText("acheveName1"), show);
		Assert.Contains("text AchievementIntroView(Clone)/Panel/done/doneTxt: " + LM.getText("uncomplete"), show);
	}

	[Fact]
	public void SkillPointsAreSpentAndSaved()
	{
		Hub();
		HubButton("skillBtn");
		int points = CookieForLeague.currentLeagueData.skillPoints, power = CookieForLeague.currentLeagueData.skill.power;
		Play.Do("click skills/power/addBtn");
		// Each add costs one point, and the change is saved at once, as the read from saved data
		// shows.
		Assert.Equal(points - 1, CookieForLeague.getLeagueData("NEW_LEAGUE_DATA1").skillPoints);
		Assert.Equal(power + 1, CookieForLeague.getLeagueData("NEW_LEAGUE_DATA1").skill.power);
	}

	[Fact]
	public void UnpaidAutoTrainGoesThroughItsPopUpAndTheVideo()
	{
		Hub();
		HubButton("skillBtn");
		string show = Play.Do("show");
		Assert.DoesNotContain("adBtn", show);
		Assert.Contains("button SkillView(Clone)/Panel/btns/leaderBoardBtn", show);
		Play.Do("click autoTrainBtn");
		Play.Do("wait 1");
		Assert.NotNull(GameObject.Find("AutoTrainPopView(Clone)"));
		// Nothing is gained before the video.
		Assert.Equal(0, CookieForLeague.currentLeagueData.exp);
		Play.Do("click videoBtn");
		Play.Do("wait 1");
		Assert.NotNull(GameObject.Find("AutoTrainView(Clone)"));
		Assert.Equal(0, CookieForLeague.getLeagueData("NEW_LEAGUE_DATA1").trainingTime);
		// The video run leaves no training sessions saved and has raised the experience or the
		// skill points.
		Assert.True(CookieForLeague.currentLeagueData.exp > 0 || CookieForLeague.currentLeagueData.skillPoints > 3);
	}

	[Fact]
	public void APressConferenceAnswerSetsTheBuffShownOnTheHub()
	{
		Hub();
		// The big start button stays hidden until the press conference is answered.
		Assert.DoesNotContain("startBtnBig", Play.Do("show"));
		Play.Do("click conferenceBtn");
		Play.Do("wait 1");
		Play.Do("click answer2");
		Play.Do("wait 1");
		// The second answer sets buff 2, which the start button's icon then shows, and the
		// conference button goes away.
		Assert.Equal(2, LeagueSession.confrenceBuff);
		string show = Play.Do("show");
		Assert.Contains("button LeagueMainView(Clone)/Panel/nextMatch/startBtnBig", show);
		Assert.Contains("image LeagueMainView(Clone)/Panel/nextMatch/startBtnBig/icon: buff2", show);
		Assert.DoesNotContain("conferenceBtn", show);
	}

	[Fact]
	public void TheLeagueKitsAreChangedForTheNextMatch()
	{
		Hub();
		Play.Do("click changeBtn");
		Play.Do("wait 1.5");
		Play.Do("click " + Kit(2));
		// Clicking a kit sets it as the career team's kit.
		Assert.Equal(2, LeagueClothesSession.myKit);
		Play.Do("click oBtn");
		Play.Do("click " + Kit(3));
		Play.Do("click btnBg/okBtn");
		Play.Do("wait 1.5");
		Assert.Contains("image LeagueMainView(Clone)/Panel/nextMatch/info/kits/k1: " + LeagueClothesSession.myKit, Play.Do("show"));
		// The two teams never end up in the same kit.
		Assert.NotEqual(LeagueClothesSession.myKit, LeagueClothesSession.enemeyKit);
	}

	/// <summary>A whole season played (each round my team scores mine and concedes theirs), then the hub's next-season button.</summary>
	static void SeasonOver(int difficulty, int mine, int theirs)
	{
		// Every round of the season is played with the same score for the career's team.
		Hub(() =>
		{
			SavedCareer(difficulty: difficulty);
			LeagueTests.PlaySeason(CookieForLeague.currentLeagueData, mine, theirs);
		});
		Assert.Contains("text LeagueMainView(Clone)/Panel/nextMatch/startBtnBig/Text: " + LM.getText("nextSeason"), Play.Do("show"));
		Play.Do("click startBtnBig");
		Play.Do("wait 1.5");
	}

	[Fact]
	public void AChampionGoesUpAClassWithTheClubHePicksAndSeesTheNewTeams()
	{
		// Winning every match at difficulty 1 makes the team champion.
		SeasonOver(1, 3, 0);
		Assert.Contains("text NextSeasonView(Clone)/Panel/Text: " + LM.getText("upSeason", 1), Play.Do("show"));
		Play.Do("click selectedTeam/Button");
		Play.Do("wait 1");
		// The first club offered in the list; its id is the team the career must move to.
		var offer = Object.FindObjectsOfType<TeamRenderWithOrder>().First(r => r.transform.parent.name == "list");
		int club = ((TeamVO)offer.data).id;
		Play.Do("click " + Host.PathOf(offer.gameObject));
		Play.Do("wait 1");
		Play.Do("click NextSeasonView(Clone)/Panel/okBtn");
		// The okBtn asks for confirmation, and the alert's okBtn accepts it.
		Play.Do("click Alert(Clone)/Panel/btns/okBtn");
		Play.Do("wait 1.5");
		var vo = CookieForLeague.getLeagueData("NEW_LEAGUE_DATA1");
		Assert.Equal(2, vo.season);
		Assert.Equal(2, vo.difficulty);
		Assert.Equal(club, vo.myTeam);
		// The new class shows 10 new teams.
		Assert.Equal(10, Object.FindObjectsOfType<ARender>().Count(r => r.transform.parent.parent.name == "list" && r.gameObject.activeSelf));
		Play.Do("click NewTeamsView(Clone)/Panel/okBtn");
		Play.Do("wait 1.5");
		Assert.Contains(LM.getText("roundAndSeasonInfo", 2, 1), Play.Do("show"));
	}

	[Fact]
	public void ARelegationPlaceGoesDownAClassAndTheLowestClassStays()
	{
		// Losing every match at difficulty 2 leaves the team 20th and sends it down.
		SeasonOver(2, 0, 3);
		Assert.Contains("text NextSeasonView(Clone)/Panel/Text: " + LM.getText("downSeason", 20), Play.Do("show"));
		Play.Do("click NextSeasonView(Clone)/Panel/okBtn");
		Play.Do("click Alert(Clone)/Panel/btns/okBtn");
		Play.Do("wait 1");
		Assert.Equal(1, CookieForLeague.getLeagueData("NEW_LEAGUE_DATA1").difficulty);

		// At difficulty 1, the lowest class, 20th place keeps the team where it is.
		SeasonOver(1, 0, 3);
		Assert.Contains("text NextSeasonView(Clone)/Panel/Text: " + LM.getText("normalSeason", 20), Play.Do("show"));
	}

	[Fact]
	public void ARetiredPlayerSeesHisCareerSummed()
	{
		// Drawing every match ends an ordinary season before the player retires.
		SeasonOver(1, 1, 1);
		Play.Do("click retireBtn");
		Play.Do("click Alert(Clone)/Panel/btns/okBtn");
		Play.Do("wait 2");
		Assert.True(CookieForLeague.getLeagueData("NEW_LEAGUE_DATA1").retired);
		Assert.Contains("text LeagueMainView(Clone)/Panel/nextMatch/startBtnBig/Text: " + LM.getText("retired"), Play.Do("show"));
		Play.Do("click startBtnBig");
		Play.Do("wait 0.5");
		Assert.Contains("text RetireView(Clone)/Panel/Text: ", Play.Do("show"));
		// Unity logs this phrase when a coroutine is started on an inactive object, so none may be
		// logged on the way to the retire screen.
		Assert.DoesNotContain(Play.Log, l => l.Contains("couldn't be started"));
	}

	/// <summary>
	/// Path of the one kit render whose data is the given kit id; Single throws if there are none
	/// or several.
	/// </summary>
	static string Kit(int id) => Host.PathOf(Object.FindObjectsOfType<KitRender>().Single(k => (int)k.data == id).gameObject);

	[Fact]
	public void QuitLeavesTheLeagueForTheStartPage()
	{
		Hub();
		// Quitting asks first; its okBtn leaves for the start page.
		Play.Do("click quitBtn");
		Play.Do("click btns/okBtn");
		Play.Do("wait 1");
		Assert.Equal("StartScene", SceneManager.GetActiveScene().name);
	}
}
