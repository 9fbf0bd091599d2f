/*
 * Plays league matches through the UI as a user would, with Play.Do commands sent to the host, and
 * checks MatchSimulator.instance and the views' shown text. StartMatch continues a saved career on
 * the hub with its training spent. It lets a test change the career before saving, then clicks
 * through the press conference to kick-off. PlayHalf and FullTime advance time until the continue
 * button appears, taking each chance in KickScene with a low corner shot. Tests can then inspect
 * the result, highlights, saving and the screens that follow.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MatchTests
{
	/// <summary>
	/// Path prefix of the match view's panel, joined to child paths in the shown-text checks.
	/// </summary>
	const string View = "MatchSimulateView(Clone)/Panel/";

	static MatchSimulator Sim => MatchSimulator.instance;

	/// <summary>
	/// Returns false when the object is missing, instead of reading activeInHierarchy from null.
	/// </summary>
	static bool Shown(string path) => GameObject.Find(path) != null && GameObject.Find(path).activeInHierarchy;

	/// <summary>A saved career (its training spent) continued on the hub, the press met and the next match started.</summary>
	internal static void StartMatch(Action<LeagueStatusVO> prepare = null)
	{
		LeagueScreenTests.Hub(() =>
		{
			LeagueScreenTests.SavedCareer();
			var vo = CookieForLeague.currentLeagueData;
			// trainingTime is zeroed before prepare runs, so a prepare that plays rounds can
			// restore training and must zero it again itself.
			vo.trainingTime = 0;
			prepare?.Invoke(vo);
			CookieForLeague.saveCurrentLeague();
		});
		// The press conference must be met and answered before the big start button starts the
		// match.
		Play.Do("click conferenceBtn");
		Play.Do("wait 1");
		Play.Do("click answer1");
		Play.Do("wait 1");
		Play.Do("click startBtnBig");
		Play.Do("wait 2");
		Assert.True(Sim.isRunning);
	}

	/// <summary>
	/// Lets the match run to the end of its half; each chance of mine is shot low into the corner
	/// (again when a teammate or a run takes the ball on) and the match goes on when the league comes back.
	/// </summary>
	static void PlayHalf()
	{
		// The loop is capped at 400 polls; it stops once the half's continue button is shown.
		for (int i = 0; i < 400 && !Shown(View + "bottom/continue"); i++)
		{
			Play.Do("wait 0.5");
			// On entering KickScene it waits 1.5 seconds more before polling the kick state.
			if (SceneManager.GetActiveScene().name == "KickScene") Play.Do("wait 1.5");
			while (SceneManager.GetActiveScene().name == "KickScene")
			{
				var s = GameSession.instance;
				// It aims only when the first ball is ready, a teammate holds it, no shot has been
				// taken and the kick has not ended. A pass or run that gives a new holder is
				// therefore shot again.
				if (s != null && s.isFirstBallReady && s.HoldingBallTeamMate != null && !s.shooted && !s.isEnd)
				{
					KickTests.Aim(new Vector3(-3.3f, 0, 0), 1f);
					// The tap is sent only when exactly one touch panel is present.
					if (UnityEngine.Object.FindObjectsOfType<TouchBallPanel>().Length == 1) KickTests.Tap(-30);
				}
				Play.Do("wait 0.1");
			}
		}
		Assert.True(Shown(View + "bottom/continue"));
	}

	internal static void FullTime()
	{
		PlayHalf();
		// At half-time isFirstHalf is still true; continueBtn then starts the second half.
		Assert.True(Sim.isFirstHalf);
		Play.Do("click continueBtn");
		PlayHalf();
		Assert.False(Sim.isRunning);
	}

	[Fact]
	public void AMatchIsPlayedToFullTimeWithMyGoalsCountedAndTheRoundsResultsSavedAndShown()
	{
		StartMatch();
		FullTime();
		var result = Sim.result;
		// My team is id 10 in the saved career, so my score is read from whichever side it took.
		int mine = result.team1 == 10 ? result.team1Goals : result.team2Goals;
		int theirs = result.team1 == 10 ? result.team2Goals : result.team1Goals;
		Assert.True(result.playerGoals > 0);
		// The player's goals are part of my team's total, so the total can't be lower.
		Assert.True(mine >= result.playerGoals);
		var shown = Play.Do("show");
		Assert.Contains("text " + View + "top/team1Icon/scoreTxt: " + result.team1Goals, shown);
		Assert.Contains("text " + View + "top/team2Icon/scoreTxt: " + result.team2Goals, shown);
		Assert.Contains("Tester", shown);
		Assert.True(UnityEngine.Object.FindObjectsOfType<MatchEventRender>().Length > 4);

		Play.Do("click highLightBtn");
		Play.Do("wait 1");
		Assert.Equal(Sim.replays.Count, UnityEngine.Object.FindObjectsOfType<HighLightRender>().Length);
		Assert.Contains(LM.getText("goal"), Play.Do("show"));
		Play.Do("click HighLightsView(Clone)/Panel/closeBtn");
		Play.Do("wait 1");

		Play.Do("click continueBtn");
		Play.Do("wait 2");
		var saved = CookieForLeague.getLeagueData("NEW_LEAGUE_DATA1");
		Assert.Equal(2, saved.round);
		Assert.Equal(result.playerGoals, saved.playerGoals);
		// One result render per match of the round: 20 teams make 10 matches.
		Assert.Equal(20 / 2, UnityEngine.Object.FindObjectsOfType<AllMatchResultRender>().Length);
		Assert.Contains("text AllMatchResultView(Clone)/top/Text: " + LM.getText("allMatchResults", "1"), Play.Do("show"));
		Play.Do("click AllMatchResultView(Clone)/bottom/okBtn");
		Play.Do("wait 1.5");
		// The news view does not always appear, so it is closed only when present.
		if (GameObject.Find("LeagueNewsView(Clone)") != null)
		{
			Play.Do("click LeagueNewsView(Clone)/bottom/continueBtn");
			Play.Do("wait 1.5");
		}
		// The hub now reports round 2 of season 1.
		Assert.Contains("text LeagueMainView(Clone)/Panel/top/diff/infoTxt: " + LM.getText("roundAndSeasonInfo", 1, 2), Play.Do("show"));
	}

	/// <summary>
	/// Calls the simulator's non-public getAttack or getDefence with my team, by reflection.
	/// </summary>
	static float Strength(string side) =>
		(float)typeof(MatchSimulator).GetMethod(side, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Sim, new object[] { Sim.myTeam });

	[Fact]
	public void TheAttackStrategyTradesMyTeamsDefenceForAttackAndTheDefenceStrategyTheOtherWay()
	{
		StartMatch();
		float attack = Strength("getAttack"), defence = Strength("getDefence");
		Play.Do("click attackBtn");
		Assert.Equal(StrategeEnum.ATTACK, Sim.stratege);
		// Attack multiplies my attack by 1.5 and my defence by 0.5.
		Assert.Equal(attack * 1.5f, Strength("getAttack"), 3);
		Assert.Equal(defence * 0.5f, Strength("getDefence"), 3);
		Play.Do("click defenceBtn");
		// Both checks use the values from before any click, so switching to defence replaces the
		// attack factors rather than compounding them.
		Assert.Equal(attack * 0.5f, Strength("getAttack"), 3);
		Assert.Equal(defence * 1.5f, Strength("getDefence"), 3);
	}

	[Fact]
	public void ASecondSimulatorLeavesTheRunningMatchItsInstance()
	{
		StartMatch();
		var sim = Sim;
		// A second simulator is created while a match runs. After half a second, instance must
		// still be the first one.
		new GameObject().AddComponent<MatchSimulator>();
		Play.Do("wait 0.5");
		Assert.Same(sim, Sim);
	}

	[Fact]
	public void ALeagueKickOnAThirdRoundShowsOneTargetZoneWithNoMatchRunning()
	{
		// Round 3 is set before the game boots, and no match simulator is started.
		Play.Start(() => { LeagueScreenTests.SavedCareer(); CookieForLeague.currentLeagueData.round = 3; });
		new StartLeagueKickCommand().excute();
		Play.Do("wait 1.5");
		Assert.Equal("KickScene", SceneManager.GetActiveScene().name);
		// Exactly one target zone is placed in the kick scene.
		Assert.Single(UnityEngine.Object.FindObjectsOfType<BullEye>());
	}

	[Fact]
	public void AGoalAttemptIsRefusedWhenNoneIsLeftAndOtherwiseConfirmedWithTheMatchPausedAndTakenFromTheCareer()
	{
		StartMatch(vo => vo.goalAttempt = 0);
		Play.Do("click goalAttemptBtn");
		Assert.Contains(LM.getText("noGoalAttempt"), Play.Do("show"));
		// With no attempts left only the hint is shown and no confirmation view opens.
		Assert.Null(GameObject.Find("ConfirmUseGoalAttemptView(Clone)"));

		// StartMatch boots the game again from the hub, this time with one attempt.
		StartMatch(vo => vo.goalAttempt = 1);
		Play.Do("click goalAttemptBtn");
		Assert.Contains("text ConfirmUseGoalAttemptView(Clone)/Panel/numTxt: x 1", Play.Do("show"));
		float minute = Sim.currentTime;
		Play.Do("wait 2");
		// While the confirmation view is open the match clock does not advance.
		Assert.Equal(minute, Sim.currentTime);
		Play.Do("click confirmBtn");
		Assert.Contains("text " + View + "goalAttemptBtn/Text: 0", Play.Do("show"));
		// Waits up to 10 seconds for the attempt's kick scene to load.
		for (int i = 0; i < 20 && SceneManager.GetActiveScene().name != "KickScene"; i++) Play.Do("wait 0.5");
		Assert.True(Sim.currentMatchEvent.isGoalAttempt);
		FullTime();
		Assert.True(Sim.result.useGoalAttempt);
		Play.Do("click continueBtn");
		Play.Do("wait 2");
		// The saved career loses the attempt only after continueBtn is clicked at full time.
		Assert.Equal(0, CookieForLeague.getLeagueData("NEW_LEAGUE_DATA1").goalAttempt);
	}

	[Fact]
	public void TheThirtyEighthRoundEndsTheSeasonWithTheTeamsCardThenThePlayersThenTheHub()
	{
		StartMatch(vo =>
		{
			while (vo.round < 38) new SimulateLeftMatchsAndSaveCommand().excute(LeagueTests.MyMatch(vo, 3, 0, 2), vo.round);
			vo.trainingTime = 0;
		});
		FullTime();
		Play.Do("click continueBtn");
		Play.Do("wait 2");
		Play.Do("click AllMatchResultView(Clone)/bottom/okBtn");
		Play.Do("wait 1.5");
		var vo = CookieForLeague.currentLeagueData;
		Assert.True(vo.isSeasonEnd);
		// The season end shows the champion card first, then the top-scorer card, then returns to
		// the hub offering the next season.
		Assert.Contains("text SeasonEndView(Clone)/Panel/championView/Text: " + LM.getText("isChampion", "Storm Hawks"), Play.Do("show"));
		Play.Do("click SeasonEndView(Clone)/Panel/okBtn");
		Play.Do("wait 1.5");
		Assert.Contains("text SeasonEndView(Clone)/Panel/topScorerView/Text: " + LM.getText("isTopScorer", vo.playerGoals, vo.playerAssists), Play.Do("show"));
		Play.Do("click SeasonEndView(Clone)/Panel/okBtn");
		Play.Do("wait 1.5");
		Assert.Contains("text LeagueMainView(Clone)/Panel/nextMatch/startBtnBig/Text: " + LM.getText("nextSeason"), Play.Do("show"));
	}
}
