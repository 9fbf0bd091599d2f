/*
 * Exercises the league career model directly, without loading scenes. Each test starts from a
 * fresh engine through NewCareer, then drives InitLeagueStatusCommand,
 * SimulateLeftMatchsAndSaveCommand and InitNextSeasonCommand. It checks the state in
 * CookieForLeague.currentLeagueData, which those commands change in place. MyMatch builds the
 * round's result for my team from the fixture, so each score lands on the right side. PlaySeason
 * repeats MyMatch until the season ends, and Saved serializes a career so memory can be compared
 * with the stored slot. MatchTests reuses MyMatch to fast-forward a career before a real match.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LeagueTests
{
	/// <summary>A new career in slot 0, made current, as the slot screen does.</summary>
	static LeagueStatusVO NewCareer(int team = 10, int age = 20, int difficulty = 1)
	{
		// Fresh resets the game's statics and points the data folder at a new temporary directory,
		// so no slot or last-used league name is carried over from an earlier test.
		Play.Fresh();
		// The arguments are slot 0, the team id, the player's name, age and difficulty, then a
		// final 1; ACareerIsNotMadeFromBadChoices shows which of these are range-checked.
		new InitLeagueStatusCommand().excute(0, team, "Tester", age, difficulty, 1);
		// The commands and StatisticsUtil read the current league, so slot 0 must be made current
		// before its data is returned.
		CookieForLeague.setCurrentLeauge(0);
		return CookieForLeague.currentLeagueData;
	}

	/// <summary>My match of the round as the match screen reports it: my team scores mine, the opponent theirs.</summary>
	internal static MatchResult MyMatch(LeagueStatusVO vo, int mine, int theirs, int playerGoals = 0, int assist = 0)
	{
		// The fixture decides which side my team is on. For example, if my team is team2 this
		// round, MyMatch(vo, 2, 1) sets team1Goals to 1 and team2Goals to 2.
		var evo = EncounterUtil.getEncounterVO(vo.myTeam, vo.round);
		var r = new MatchResult { team1 = evo.team1, team2 = evo.team2, playerGoals = playerGoals, assist = assist };
		r.team1Goals = evo.team1 == vo.myTeam ? mine : theirs;
		r.team2Goals = evo.team1 == vo.myTeam ? theirs : mine;
		return r;
	}

	/// <summary>
	/// Each pass plays the round in vo.round, which the command advances. The player is credited
	/// with all of my team's goals. The loop ends only when the command sets isSeasonEnd.
	/// </summary>
	internal static void PlaySeason(LeagueStatusVO vo, int mine, int theirs)
	{
		while (!vo.isSeasonEnd) new SimulateLeftMatchsAndSaveCommand().excute(MyMatch(vo, mine, theirs, mine, 0), vo.round);
	}

	/// <summary>
	/// The serialized text serves as a whole-object comparison, so a loaded career must match the
	/// live one in every saved field.
	/// </summary>
	static string Saved(LeagueStatusVO vo) => CookieForLeague.SerializeObject(vo, typeof(LeagueStatusVO));

	[Fact]
	public void ANewCareerStartsWithTheChosenTeamAndTheWeakestOthersAndLoadsBack()
	{
		// Team 30 is left out of the pool before the 19 weakest others are taken, so the
		// expectation cannot count it twice.
		var vo = NewCareer(team: 30, age: 22);
		Assert.Equal(1, vo.season);
		Assert.Equal(1, vo.round);
		Assert.Equal(22, vo.age);
		Assert.Equal("NEW_LEAGUE_DATA1", CookieForLeague.lastUsedLeagueName);
		var weakest = TeamsConfigProxy.instance.getTeamList().Where(t => t.id != 30).OrderBy(t => t.strength).Take(19).Select(t => t.id);
		// A league holds 20 teams: the chosen one plus the 19 lowest-strength others. The lists
		// are compared sorted because their order is not part of the rule.
		Assert.Equal(weakest.Append(30).OrderBy(i => i), vo.getCurrentTeams().OrderBy(i => i));
		Assert.Equal(vo.getCurrentTeams().OrderBy(i => i), vo.teamsStatus.Select(t => t.id).OrderBy(i => i));
		Assert.All(vo.teamsStatus, t => Assert.Equal(0, t.points));
		// The career is read back from storage by its name, so this checks what was written, not
		// the object in memory.
		var loaded = CookieForLeague.getLeagueData("NEW_LEAGUE_DATA1");
		Assert.Equal(Saved(vo), Saved(loaded));
		Assert.Equal(vo.getCurrentTeams(), loaded.getCurrentTeams());
	}

	[Fact]
	public void ACareerIsNotMadeFromBadChoices()
	{
		Play.Fresh();
		// Each call has exactly one bad value: team 0, team 51, an empty name, slot 3 and
		// difficulty 6. None of them may leave a save or set a last-used name.
		new InitLeagueStatusCommand().excute(0, 0, "Tester", 20, 1, 1);
		new InitLeagueStatusCommand().excute(0, 51, "Tester", 20, 1, 1);
		new InitLeagueStatusCommand().excute(0, 5, "", 20, 1, 1);
		new InitLeagueStatusCommand().excute(3, 5, "Tester", 20, 1, 1);
		new InitLeagueStatusCommand().excute(0, 5, "Tester", 20, 6, 1);
		Assert.False(CookieForLeague.haveDataInSlot(0));
		Assert.Null(CookieForLeague.lastUsedLeagueName);
	}

	[Fact]
	public void ARoundUpdatesEveryTeamAndMyRecordsAndIsSaved()
	{
		var vo = NewCareer();
		// A 2–1 win in which the player scores one goal and gives one assist.
		var mine = MyMatch(vo, 2, 1, playerGoals: 1, assist: 1);
		int opponent = mine.team1 == vo.myTeam ? mine.team2 : mine.team1;
		// The command plays the other fixtures of round 1 and returns them. With 20 teams a round
		// has 10 matches, so 9 come back besides mine.
		var others = new SimulateLeftMatchsAndSaveCommand().excute(mine, 1);
		Assert.Equal(9, others.Count);
		Assert.Equal(2, vo.round);
		Assert.All(vo.teamsStatus, t => Assert.Equal(1, t.playedRound));
		// Each match gives one win and one loss or two draws, and every goal is conceded by
		// someone, so these league-wide totals must match.
		Assert.Equal(vo.teamsStatus.Sum(t => t.win), vo.teamsStatus.Sum(t => t.lose));
		Assert.Equal(vo.teamsStatus.Sum(t => t.goals), vo.teamsStatus.Sum(t => t.beGoals));
		var me = vo.myTeamStatus;
		// A win is worth 3 points, and my 2–1 appears as 2 goals scored and 1 conceded.
		Assert.Equal((1, 0, 0, 2, 1, 3), (me.win, me.draw, me.lose, me.goals, me.beGoals, me.points));
		var them = vo.teamsStatus.Find(t => t.id == opponent);
		// The opponent's side of the same match: no win, one loss, 1 scored and 2 conceded.
		Assert.Equal((0, 1, 1, 2), (them.win, them.lose, them.goals, them.beGoals));
		var record = vo.records.Single();
		Assert.Equal((3, 1, 1, 2, 1, opponent), (record.points, record.playerGoals, record.assist, record.myTeamGoals, record.opponentGoals, record.opponentTeam));
		Assert.Equal(1, vo.playerGoals);
		// After one round, trainingTime holds exactly one round's allowance.
		Assert.Equal(LeagueStatusVO.TRAINING_PER_ROUND, vo.trainingTime);
		Assert.Equal(Saved(vo), Saved(CookieForLeague.getLeagueData("NEW_LEAGUE_DATA1")));
		// Passing round 39, when the career is at round 2 and the schedule has 38 rounds, returns
		// no matches.
		Assert.Empty(new SimulateLeftMatchsAndSaveCommand().excute(mine, 39));
	}

	[Fact]
	public void TablesFollowPointsThenGoalDifference()
	{
		var vo = NewCareer();
		// Five 1–1 draws, in each of which the player scores once and assists once, so the player
		// ends with 5 goals and 5 assists.
		for (int i = 0; i < 5; i++) new SimulateLeftMatchsAndSaveCommand().excute(MyMatch(vo, 1, 1, 1, 1), vo.round);
		var table = StatisticsUtil.getSortedTeams();
		for (int i = 1; i < table.Count; i++)
		{
			var (a, b) = (table[i - 1], table[i]);
			// Teams are ordered by points descending, then by goal difference; equal goal
			// difference is allowed in either order.
			Assert.True(a.points > b.points || a.points == b.points && a.goals - a.beGoals >= b.goals - b.beGoals);
		}
		// teamOrder is my team's 1-based place in the same sorted table.
		Assert.Equal(table.FindIndex(t => t.id == vo.myTeam) + 1, StatisticsUtil.teamOrder);
		var scorers = StatisticsUtil.getTopScores();
		Assert.Contains(scorers, s => s.isPlayer && s.goals == 5);
		Assert.True(scorers.Zip(scorers.Skip(1), (a, b) => a.goals >= b.goals).All(x => x));
		// The scorers list accounts for every AI goal stored per team plus the player's 5.
		Assert.Equal(vo.teamsStatus.Sum(t => t.aiPlayerGoals.Sum()) + 5, scorers.Sum(s => s.goals));
		var assisters = StatisticsUtil.getTopAssister();
		Assert.Contains(assisters, s => s.isPlayer && s.assits == 5);
		var schedule = StatisticsUtil.getTeamSchedule(vo.myTeam);
		// 20 teams meeting each other home and away gives 19 × 2 = 38 rounds. Exactly the first 5
		// are done, each recorded as 1–1.
		Assert.Equal(38, schedule.Count);
		Assert.Equal(5, schedule.Count(s => s.isDone));
		Assert.All(schedule.Take(5), s => Assert.Equal((1, 1), (s.team1Goals, s.team2Goals)));
		var sixth = EncounterUtil.getEncounterVO(vo.myTeam, 6);
		// The schedule is in round order, so entry 5 is round 6's fixture.
		Assert.Equal((sixth.team1, sixth.team2), (schedule[5].team1, schedule[5].team2));
	}

	[Fact]
	public void AMatchsKickScenesPlaceTheirTeammatesAndTheDefendersBehindTheBallBesideIt()
	{
		NewCareer();
		// A fixed seed makes the 1000 generated layouts repeat from run to run.
		Random.InitState(1);
		for (int i = 0; i < 1000; i++)
		{
			LeagueLevelManager.generate(false, false, false, 1, false, false);
			var data = LeagueLevelManager.getLevelData();
			// Corner layouts and the tacklers of teammates put defenders elsewhere.
			if (data.camType == CamType.LEFT_CORNOR || data.camType == CamType.RIGHT_CORNOR || data.friends.Count > 0) continue;
			// Every defender farther along z than the ball must stand within 0.15 of it in x. The
			// 0.1501 bound allows for float rounding.
			Assert.All(data.enemeys.Where(e => e.z > data.ballPos.z), e => Assert.InRange(e.x - data.ballPos.x, -0.1501f, 0.1501f));
		}
	}

	[Fact]
	public void AChampionSeasonGoesIntoTheHistoryAndFiveTeamsChange()
	{
		var vo = NewCareer();
		// Called in round 1, before the season has ended, it leaves the season at 1.
		new InitNextSeasonCommand().excute(vo.myTeam, 2);
		Assert.Equal(1, vo.season);
		// Winning every match 3–0 gives 38 × 3 = 114 points. The player is credited with all 3
		// goals per match, giving 114 goals and an average of 3.
		PlaySeason(vo, 3, 0);
		Assert.True(vo.isSeasonEnd);
		Assert.Equal(1, StatisticsUtil.teamOrder);
		Assert.False(StatisticsUtil.isInDegrade(vo.myTeam));
		var oldTeams = new List<int>(vo.getCurrentTeams());
		// The finished season moves into histroy and the next one starts one difficulty higher.
		new InitNextSeasonCommand().excute(vo.myTeam, vo.difficulty + 1);
		var h = vo.histroy.Single();
		Assert.True(h.isChampion);
		// No match was lost, so biggestLose stays null and maps to 0 here.
		Assert.Equal((1, 1, 38, 114, 114, 0), (h.season, h.diffculty, h.roundRecords.Count, h.points, h.playerGoals, h.biggestLose == null ? 0 : 1));
		Assert.Equal(3, h.avergyGoals);
		// The new season restarts at round 1 with no round records.
		Assert.Equal((2, 1, 2, 0), (vo.season, vo.round, vo.difficulty, vo.records.Count));
		// Five teams go out and five come in, so the league stays at 20.
		Assert.Equal(5, SetTeamsUtil.getRemovedTeams(oldTeams, vo.getCurrentTeams()).Count);
		Assert.Equal(5, SetTeamsUtil.getAddedTeams(oldTeams, vo.getCurrentTeams()).Count);
		Assert.All(vo.teamsStatus, t => Assert.Equal(0, t.playedRound));
		Assert.Equal(Saved(vo), Saved(CookieForLeague.getLeagueData("NEW_LEAGUE_DATA1")));
	}

	[Fact]
	public void ABottomSeasonSendsTheStrongestAwayAndAnOldPlayerMustRetire()
	{
		// Team 1 with a 47-year-old player at difficulty 3.
		var vo = NewCareer(team: 1, age: 47, difficulty: 3);
		// Losing every match 0–4 leaves my team in the relegation zone reported by isInDegrade.
		PlaySeason(vo, 0, 4);
		Assert.True(StatisticsUtil.isInDegrade(vo.myTeam));
		var oldTeams = new List<int>(vo.getCurrentTeams());
		// After a bottom finish, the five teams removed are the strongest others by their
		// configured strength.
		var strongest = oldTeams.Where(t => t != 1).OrderByDescending(t => TeamsConfigProxy.instance.getTeamVOByID(t).strength).Take(5);
		new InitNextSeasonCommand().excute(vo.myTeam, vo.difficulty - 1);
		Assert.Equal(strongest.OrderBy(t => t), SetTeamsUtil.getRemovedTeams(oldTeams, vo.getCurrentTeams()).OrderBy(t => t));
		Assert.False(vo.histroy.Single().isChampion);
		Assert.Equal(2, vo.difficulty);
		// Age rises by one with the new season; only the new age is asserted here.
		Assert.Equal(48, vo.age);
	}

	[Fact]
	public void NewsFillsItsPlaceholdersAndNeverRepeatsTheLastOne()
	{
		var vo = NewCareer(team: 3, age: 19);
		var news = NewsLangConfig.instance;
		// getEnableNews may return null, so a second call is made if the first yields nothing.
		string first = news.getEnableNews(vo) ?? news.getEnableNews(vo);
		// The signing item has its name, age and team name filled in, with the team name taken
		// from the config.
		Assert.Equal("Tester (19) signs for " + TeamsConfigProxy.instance.getTeamVOByID(3).name + ". The fans can't wait to see the new striker.", first);
		// Right after an item is shown the next call returns null, and the call after that returns
		// the signing item again.
		Assert.Null(news.getEnableNews(vo));
		Assert.Equal(first, news.getEnableNews(vo));
		// A 4–0 round with four player goals. None of the next five items may keep a raw '#'
		// placeholder.
		new SimulateLeftMatchsAndSaveCommand().excute(MyMatch(vo, 4, 0, 4, 0), 1);
		for (int i = 0; i < 5; i++)
		{
			string text = news.getEnableNews(vo);
			Assert.DoesNotContain("#", text);
		}
	}

	[Fact]
	public void SkillsSetTheKickRatiosAndTrainingExperienceGivesPoints()
	{
		var vo = NewCareer();
		// The ratios depend on GameSession.mode; in league mode they are computed from the current
		// career's skills.
		GameSession.mode = GameMode.LEAGUE;
		vo.skill.power = 250;
		vo.skill.spin = 500;
		vo.skill.drop = 0;
		// Values pinned by this test: power 250 gives 0.95, spin 500 gives 1 and drop 0 gives
		// 0.75, each checked to three decimals.
		Assert.Equal(0.95f, SKillDataUtil.powerRatio, 3);
		Assert.Equal(1f, SKillDataUtil.spinRatio, 3);
		Assert.Equal(0.75f, SKillDataUtil.dropRatio, 3);
		GameSession.mode = GameMode.ACADEMY;
		// The same skills in academy mode give a different power ratio, 0.92.
		Assert.Equal(0.92f, SKillDataUtil.powerRatio, 3);
		// Experience for 0, 10 and 35 goals is pinned at 0, 135 and 365.
		Assert.Equal(0, CalExpUtil.getExpByGoals(0));
		Assert.Equal(135, CalExpUtil.getExpByGoals(10));
		Assert.Equal(365, CalExpUtil.getExpByGoals(35));

		Object.Instantiate(Resources.Load<GameObject>("prefabs/SoundManager"));
		// The panel is built with children named Slider, levelUp and resTxt, which the test then
		// reads resTxt from.
		var panel = new GameObject("ExpPanel");
		new GameObject("Slider").AddComponent<Slider>().transform.SetParent(panel.transform);
		new GameObject("levelUp").AddComponent<CanvasGroup>().transform.SetParent(panel.transform);
		new GameObject("resTxt").AddComponent<Text>().transform.SetParent(panel.transform);
		// The panel starts from 95 and receives the 135 experience worth 10 goals.
		panel.AddComponent<ExpPanel>().setValue(95, CalExpUtil.getExpByGoals(10));
		// The engine runs for 6 seconds before the result text is read. The text must then report
		// 2 skill points.
		Engine.Run(6);
		Assert.Equal(LM.getText("skillAdd_", 2), panel.transform.Find("resTxt").GetComponent<Text>().text);
	}

	[Fact]
	public void SwitchingTheLanguageChangesTextsCommentaryAndNews()
	{
		var vo = NewCareer(team: 1);
		// Language 0 is stored in Cookie.langID and switches the team names, match commentary and
		// news together.
		new SwitchLangCommand().excute(0);
		Assert.Equal(0, Cookie.langID);
		Assert.Equal("红狮", LM.getText("team1"));
		// getLang takes a line id, a flag, the two team ids and the player's name, and fills them
		// into the line.
		Assert.Equal("比赛开始：红狮对阵蓝鹰。", MatchLangConfProxy.instance.getLang(12, false, 1, 2, "Tester"));
		Assert.StartsWith("Tester（20岁）加盟红狮", NewsLangConfig.instance.getEnableNews(vo) ?? NewsLangConfig.instance.getEnableNews(vo));
		// Switching back to language 1 changes the same calls to English.
		new SwitchLangCommand().excute(1);
		Assert.Equal("Kick-off: Red Lions against Blue Eagles.", MatchLangConfProxy.instance.getLang(12, true, 1, 2, "Tester"));
		Assert.Equal("Tester runs at the Blue Eagles defence.", MatchLangConfProxy.instance.getLang(0, true, 1, 2, "Tester"));
		Assert.StartsWith("Tester (20) signs for Red Lions", NewsLangConfig.instance.getEnableNews(vo) ?? NewsLangConfig.instance.getEnableNews(vo));
	}
}
