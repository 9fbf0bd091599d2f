/*
 * Plays the challenge pages and the career's academy training end to end, sending text commands to
 * Play (waits, clicks, show dumps) and taking each shot with KickTests.Aim and then Tap. WaitFor
 * steps the game a tenth of a second at a time until a condition holds, and Ready tells when the
 * kicker may shoot again. WinLevel works through the Shots list until a goal, and WinPage chains
 * five WinLevel calls with page retries; OpenPage brings up the page's kick scene before either.
 * StartTraining, Kick and MissUntilTheResult are internal helpers for academy sessions.
 */
using System;
using System.Linq;
using Object = UnityEngine.Object;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ChallengeTests
{
	/// <summary>Shots a player tries on a level: low into a corner, lifted into a corner, chipped, and curled round from outside a post.</summary>
	static readonly (float x, float power, float dy, float dx)[] Shots =
		{ (-3.3f, 1f, -30, 0), (3.3f, 1f, -30, 0), (-3.3f, 0.65f, -55, 0), (3.3f, 0.65f, -55, 0), (0, 0.8f, -65, 0), (6, 0.75f, -45, 60), (-6, 0.75f, -45, -60) };

	/// <summary>
	/// The kicker may shoot only when a teammate holds the first ball, no shot is in flight, the
	/// level has not ended and no NextLevelView (the page's win or lose screen) is showing.
	/// </summary>
	static bool Ready => GameSession.instance != null && GameSession.instance.isFirstBallReady && GameSession.instance.HoldingBallTeamMate != null
		&& !GameSession.instance.shooted && !GameSession.instance.isEnd && GameObject.Find("NextLevelView(Clone)") == null;

	/// <summary>
	/// Steps the game in 0.1 s waits, about 80 of them with the default 8 seconds, and stops early
	/// once done holds. The final assert fails the test if the condition never came true.
	/// </summary>
	static void WaitFor(Func<bool> done, float seconds = 8)
	{
		for (float t = 0; t < seconds && !done(); t += 0.1f) Play.Do("wait 0.1");
		Assert.True(done());
	}

	/// <summary>
	/// Shoots at the goal until the level is won; a miss costs the kick its life and the level starts
	/// again. Returns false when the page is lost.
	/// </summary>
	static bool WinLevel()
	{
		// Kept so that a goal can be confirmed by the level number moving on.
		int level = GameSession.level;
		// Each of the 7 shots is tried twice, so a level gets at most 14 kicks before WinLevel
		// gives up.
		foreach (var (x, power, dy, dx) in Shots.Concat(Shots))
		{
			WaitFor(() => Ready || GameObject.Find("NextLevelView(Clone)") != null);
			// The win or lose screen showing here means the page ended, most often because the
			// last life went on the previous miss.
			if (GameObject.Find("NextLevelView(Clone)") != null) return false;
			KickTests.Aim(new Vector3(x, 0, 0), power);
			KickTests.Tap(dy, dx);
			WaitFor(() => GameSession.instance.shooted);
			// a teammate who takes the ball shoots next
			WaitFor(() => GameSession.instance.isEnd || Ready);
			// Not ended means a teammate received the ball, so the next shot in the list is his.
			if (!GameSession.instance.isEnd) continue;
			if (GameSession.instance.isGoal)
			{
				// A goal on the page's fifth level shows NextLevelView instead of advancing the
				// level, so either outcome ends the wait.
				WaitFor(() => GameSession.level != level || GameObject.Find("NextLevelView(Clone)") != null);
				return true;
			}
			// A miss restarts the same level; the wait lets it be laid out again before the next
			// Ready check.
			Play.Do("wait 2");
		}
		return false;
	}

	/// <summary>Plays the page's levels until it is won, starting the page again (its retry) when every life is lost.</summary>
	static void WinPage(int page)
	{
		// Up to 4 runs of the page. won stays true only while each of the 5 levels returns true,
		// and the inner loop stops at the first lost one; retryBtn on the lose screen starts the
		// page again.
		for (int attempt = 0; attempt < 4; attempt++)
		{
			bool won = true;
			for (int i = 0; i < 5 && won; i++) won = WinLevel();
			if (won) return;
			Play.Do("click retryBtn");
			Play.Do("wait 1.5");
		}
		Assert.Fail("page " + page + " not won");
	}

	/// <summary>From the start page: the challenge button, then a page.</summary>
	static void OpenPage(int page)
	{
		// Expects to start on the start page, where Button1 opens the page chooser.
		Play.Do("wait 2");
		Play.Do("click Button1");
		Play.Do("wait 1.5");
		Play.Do("click page" + page);
		Play.Do("wait 1");
		Assert.Equal("KickScene", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void TheChallengeButtonOpensThePagesAndALockedPageIsRefused()
	{
		// Page 1 is saved with 2 stars before the game loads, so page 2 is open while page 3,
		// whose previous page has no star, stays locked.
		Play.Start(() => Cookie.setPageStar(1, 2));
		Play.Do("wait 2");
		Play.Do("click Button1");
		Play.Do("wait 1.5");
		string show = Play.Do("show");
		Assert.Contains("image ChooseMissionView(Clone)/Panel/pages/page1/star2", show);
		Assert.DoesNotContain("page1/star3", show);
		Assert.DoesNotContain("page2/lock", show);
		Assert.Contains("image ChooseMissionView(Clone)/Panel/pages/page3/lock", show);
		Play.Do("click page3");
		// The alert names page 2, the page whose star is missing.
		Assert.Contains("text Alert(Clone)/Panel/Text: " + LM.getText("pageUnlockAlert_", 2), Play.Do("show"));
		Play.Do("wait 1");
		// A refused page keeps the game in StartScene.
		Assert.Equal("StartScene", SceneManager.GetActiveScene().name);
		Play.Do("click Alert(Clone)/Panel/btns/okBtn");
		Play.Do("click ChooseMissionView(Clone)/Panel/backBtn");
		Play.Do("wait 0.5");
		Assert.NotNull(GameObject.Find("StartPageView(Clone)"));
	}

	[Fact]
	public void APageWonSavesItsStarsAndOpensTheNextPage()
	{
		Play.Start();
		OpenPage(1);
		Assert.Contains("text Field/UI/ChallengeProgress/levelTxt: 1", Play.Do("show"));
		WinPage(1);
		// One result per level of the page.
		Assert.Equal(5, GameSession.challengeResult.Count);
		int life = GameSession.instance.life;
		// The star rule the game is expected to apply to the lives left: 5 lives give 3 stars, 3
		// or 4 give 2, fewer give 1. With 4 lives left, for example, 2 stars are expected.
		int stars = life == 5 ? 3 : life >= 3 ? 2 : 1;
		Assert.Equal(stars, Cookie.getPageStar(1));
		Assert.True(Cookie.unlocked(2));
		Assert.Contains("image NextLevelView(Clone)/Panel/win/star" + stars, Play.Do("show"));
		Play.Do("click nextBtn");
		Play.Do("wait 1.5");
		// Level 6 is the first level of page 2, and a new page starts with 5 lives.
		Assert.Equal(6, GameSession.level);
		Assert.Equal(5, GameSession.instance.life);
	}

	[Fact]
	public void EveryLifeLostOffersTheRetryOfThePage()
	{
		// A star on page 1 unlocks page 2.
		Play.Start(() => Cookie.setPageStar(1, 1));
		OpenPage(2);
		for (int life = 5; life > 0; life--)
		{
			WaitFor(() => Ready);
			// Aimed at x = 12, well wide of the goal, so every kick misses.
			KickTests.Aim(new Vector3(12, 0, 0), 0.8f);
			KickTests.Tap(-40);
			WaitFor(() => GameSession.instance.isEnd);
			// Each miss costs exactly one life.
			Assert.Equal(life - 1, GameSession.instance.life);
			Play.Do("wait 2");
		}
		string show = Play.Do("show");
		Assert.Contains("NextLevelView(Clone)/Panel/lose", show);
		Assert.DoesNotContain("nextBtn", show);
		// A lost page saves no stars.
		Assert.Equal(0, Cookie.getPageStar(2));
		Play.Do("click retryBtn");
		Play.Do("wait 1.5");
		// The retry restarts page 2 from its first level with full lives.
		Assert.Equal(6, GameSession.level);
		Assert.Equal(5, GameSession.instance.life);
	}

	[Fact]
	public void AStarOnPageFiveUnlocksTheLeague()
	{
		// A star on page 4 opens page 5, and winning page 5 unlocks "page 6", which is the league.
		Play.Start(() => Cookie.setPageStar(4, 1));
		OpenPage(5);
		WinPage(5);
		Assert.True(Cookie.unlocked(6));
		Play.Do("click menuBtn");
		Play.Do("wait 2");
		// With the league unlocked the start page shows no LOCK marker.
		Assert.DoesNotContain("LOCK", Play.Do("show"));
		Play.Do("click Button2");
		Play.Do("wait 1.5");
		Assert.Equal("LeagueScene", SceneManager.GetActiveScene().name);
	}

	/// <summary>The career's skills screen, its training started there.</summary>
	internal static void StartTraining(Action<LeagueStatusVO> prepare)
	{
		// prepare runs on the freshly made career inside Play.Start's setup, and saveCurrentLeague
		// stores its changes before the game reads them.
		Play.Start(() =>
		{
			Cookie.setPageStar(5, 1);
			new InitLeagueStatusCommand().excute(0, 10, "Tester", 20, 1, 1);
			CookieForLeague.setCurrentLeauge(0);
			prepare(CookieForLeague.currentLeagueData);
			CookieForLeague.saveCurrentLeague();
		});
		Play.Do("wait 2");
		Play.Do("click Button2");
		Play.Do("wait 1.5");
		Play.Do("click continueBtn");
		Play.Do("wait 1.5");
		Play.Do("click btns/skillBtn");
		Play.Do("wait 1.5");
		Play.Do("click trainBtn");
		// With no training sessions left, the game asks in an alert before starting, and okBtn
		// confirms.
		if (CookieForLeague.currentLeagueData.trainingTime <= 0) Play.Do("click Alert(Clone)/Panel/btns/okBtn");
		Play.Do("wait 1.5");
		// The skills screen's training runs as an academy session.
		Assert.Equal(GameMode.ACADEMY, GameSession.mode);
	}

	internal static void Kick(Vector3 aim, float power, float dy)
	{
		WaitFor(() => Ready);
		KickTests.Aim(aim, power);
		KickTests.Tap(dy);
		WaitFor(() => GameSession.instance.isEnd);
	}

	/// <summary>Kicks wide until the session's lives are gone and its result shows.</summary>
	internal static void MissUntilTheResult()
	{
		// At most 8 wide kicks; the loop stops as soon as the result screen appears.
		for (int i = 0; i < 8 && GameObject.Find("ArcadeResultView(Clone)") == null; i++)
		{
			Kick(new Vector3(15, 0, 0), 0.8f, -40);
			Play.Do("wait 2.5");
		}
		Assert.NotNull(GameObject.Find("ArcadeResultView(Clone)"));
	}

	[Fact]
	public void AnAcademySessionFromTheSkillsIsSavedToTheCareerWithANewRecord()
	{
		// A saved best of 1 makes the second goal a new record; the career itself is left as made.
		StartTraining(vo => Cookie.bestAcademyGoal = 1);
		// An academy session starts with 6 lives.
		Assert.Contains("text Field/UI/ArcadeLifePanel/txt: x6", Play.Do("show"));
		for (int goals = 1; goals <= 2; goals++)
		{
			Kick(GameConfig.doorPos + Vector3.up, 0.8f, -50);
			Assert.Equal(goals, GameSession.goalNum);
		}
		Assert.Contains("text NewRecordView(Clone)/Panel/Text: " + LM.getText("newRecord_", 2), Play.Do("show"));
		Assert.Equal(2, Cookie.bestAcademyGoal);
		Play.Do("wait 2.5");
		MissUntilTheResult();
		Assert.Contains("text ArcadeResultView(Clone)/Panel/top/scoreTxt: 2", Play.Do("show"));
		Play.Do("wait 1.5");
		var vo = CookieForLeague.getLeagueData("NEW_LEAGUE_DATA1");
		// The finished session is written to the saved career, with its 2 goals as the best and
		// the experience for 2 goals.
		Assert.Equal(2, vo.trainingTime);
		Assert.Equal(1, vo.trainTimes);
		Assert.Equal(2, vo.bestTrainGoals);
		Assert.Equal(CalExpUtil.getExpByGoals(2), vo.exp);
		Play.Do("wait 3");
		Play.Do("click menuBtn");
		Play.Do("wait 1.5");
		Assert.Equal("LeagueScene", SceneManager.GetActiveScene().name);
		Assert.NotNull(GameObject.Find("SkillView(Clone)"));
	}

	[Fact]
	public void ATrainingAgainWithNoSessionLeftIsAskedFirst()
	{
		// A single session left, which this session uses up.
		StartTraining(vo => vo.trainingTime = 1);
		MissUntilTheResult();
		Play.Do("wait 1.5");
		Assert.Equal(0, CookieForLeague.currentLeagueData.trainingTime);
		Play.Do("wait 1");
		Play.Do("click replayBtn");
		Assert.Contains("text Alert(Clone)/Panel/Text: " + LM.getText("noSPointAlert"), Play.Do("show"));
		Play.Do("click Alert(Clone)/Panel/btns/cancelBtn");
		Play.Do("wait 1");
		Assert.NotNull(GameObject.Find("ArcadeResultView(Clone)"));
		// Cancelling the alert stays on the result screen without starting a new session.
		Assert.Equal(0, GameSession.goalNum);
	}

	[Fact]
	public void AGoalThroughTheBullsEyeKeepsItsLifeAndTheBonusLevelCostsNone()
	{
		// The same career setup is passed to both Play.Start calls in this test.
		Action career = () => { new InitLeagueStatusCommand().excute(0, 10, "Tester", 20, 1, 1); CookieForLeague.setCurrentLeauge(0); };
		Play.Start(career);
		new StartAcademyCommand().excute();
		Play.Do("wait 1.5");
		// The level has exactly one bull's eye; Single throws otherwise. A ring higher than 1.5
		// gets a tap further below the ball's centre, as the lifted shots in Shots do.
		var ring = Object.FindObjectsOfType<BullEye>().Single().transform.position;
		Kick(new Vector3(ring.x, 0, 0), 0.8f, ring.y > 1.5f ? -55 : -45);
		Assert.True(GameSession.instance.hitBullEye);
		// A goal through the bull's eye counts 2 goals and costs no life, leaving the starting 6.
		Assert.Equal(2, GameSession.goalNum);
		Assert.Equal(6, GameSession.instance.life);
		Assert.Equal(1, GameSession.hitBullEyeNum);

		Play.Start(career);
		new StartAcademyCommand().excute();
		// Set before the wait so that the level laid out is the bonus level with its intro view
		// and more than 3 bull's eyes.
		GameSession.hitBullEyeNum = 4;
		Play.Do("wait 1.5");
		Play.Do("click BullEyeIntroView(Clone)/Panel");
		Play.Do("wait 1");
		Assert.True(Object.FindObjectsOfType<BullEye>().Length > 3);
		Kick(GameConfig.doorPos, 0.8f, -45);
		// The plain shot at the goal scores there without using a life.
		Assert.True(GameSession.instance.isGoal);
		Assert.Equal(6, GameSession.instance.life);
	}
}
