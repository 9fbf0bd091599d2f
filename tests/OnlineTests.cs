/*
 * Covers the online features reached from an academy result or the league hub: score upload,
 * leaderboard paging, sharing and invites, all through App42Manager. AcademyResult plays a
 * training session to its result screen with a set number of goals. EarlierRuns plants other
 * players' scores directly through saveScore, so the leaderboard has rivals. Outcomes are read
 * from the shown text, PlayerPrefs and Play.Log.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OnlineTests
{
	/// <summary>An academy session from the career's skills with so many goals, played to its result and its buttons free.</summary>
	static void AcademyResult(int goals)
	{
		ChallengeTests.StartTraining(vo => { });
		// Each kick aims one unit above doorPos with power 0.8.
		for (int i = 0; i < goals; i++) ChallengeTests.Kick(GameConfig.doorPos + Vector3.up, 0.8f, -50);
		Assert.Equal(goals, GameSession.goalNum);
		Play.Do("wait 2.5");
		// The remaining kicks are missed so the session reaches its result screen.
		ChallengeTests.MissUntilTheResult();
		Play.Do("wait 3");
	}

	/// <summary>Scores uploaded earlier by other players' runs of the game.</summary>
	static void EarlierRuns(int players, int score = 1)
	{
		// Rival i gets score + i. For example, EarlierRuns(1, 4) gives Rival1 a score of 5, and
		// EarlierRuns(21) gives scores 2 to 22.
		for (int i = 1; i <= players; i++) App42Manager.instance.saveScore(score + i, "local_Rival" + i, "Rival" + i, null);
	}

	/// <summary>From the league's hub: the skills, then their leaderboard button.</summary>
	static void LeaderboardFromTheSkills()
	{
		Play.Do("click btns/skillBtn");
		Play.Do("wait 1.5");
		Play.Do("click leaderBoardBtn");
		Play.Do("wait 2");
	}

	[Fact]
	public void AnAcademyScoreIsUploadedAndListedInTheLeaderboardWithMyRank()
	{
		AcademyResult(2);
		EarlierRuns(1, 4);
		Play.Do("click uploadBtn");
		Play.Do("wait 0.5");
		Assert.Contains("text GameHint(Clone)/Panel/Text: " + LM.getText("scoreUploadSucess"), Play.Do("show"));
		Play.Do("click leaderboardBtn");
		Play.Do("wait 2");
		var shown = Play.Do("show");
		Assert.Contains("text FBLeaderboardView(Clone)/myRank/scoreTxt: " + LM.getText("score_", 2), shown);
		Assert.Contains("text FBLeaderboardView(Clone)/myRank/rankTxt: " + LM.getText("rank_", 2), shown);
		Assert.Contains("FBScoreRender(Clone)[1]/Panel/nameTxt: Rival1", shown);
		Assert.Contains("FBScoreRender(Clone)[2]/Panel/nameTxt: Player", shown);
		Play.Do("click backBtn");
		Play.Do("wait 2");
		Assert.Null(GameObject.Find("FBLeaderboardView(Clone)"));
		// Back removes the leaderboard and leaves the result view's canvas enabled.
		Assert.True(GameObject.Find("ArcadeResultView(Clone)").GetComponent<Canvas>().enabled);
	}

	[Fact]
	public void ALowerScoreLeavesMyBestAndIsAnsweredAsUploaded()
	{
		AcademyResult(1);
		// A best of 3 is already stored under my id. Uploading 1 still reports success but keeps
		// 3.
		App42Manager.instance.saveScore(3, "local_Player", "Player", null);
		Play.Do("click uploadBtn");
		Play.Do("wait 0.5");
		Assert.Contains("text GameHint(Clone)/Panel/Text: " + LM.getText("scoreUploadSucess"), Play.Do("show"));
		Assert.Equal(3, PlayerPrefs.GetInt("FBScore"));
		Play.Do("click leaderboardBtn");
		Play.Do("wait 2");
		var shown = Play.Do("show");
		Assert.Contains("text FBLeaderboardView(Clone)/myRank/scoreTxt: " + LM.getText("score_", 3), shown);
		// Only my own score exists, so one entry is listed.
		Assert.Single(Object.FindObjectsOfType<FBScoreRender>());
	}

	[Fact]
	public void MoreScoresThanAPageFromSeveralRunsArePagedTwentyAtATime()
	{
		LeagueScreenTests.Hub();
		EarlierRuns(21);
		// Restarting as Rival22, who has no score, makes the my-rank area ask for an upload.
		Play.Restart("Rival22");
		Play.Do("wait 2");
		// Button2 then continueBtn lead from the start page to the hub that
		// LeaderboardFromTheSkills starts from.
		Play.Do("click Button2");
		Play.Do("wait 1.5");
		Play.Do("click continueBtn");
		Play.Do("wait 1.5");
		LeaderboardFromTheSkills();
		var shown = Play.Do("show");
		// The first page holds 20 entries topped by Rival21 at 22, with no previous button.
		Assert.Equal(20, Object.FindObjectsOfType<FBScoreRender>().Length);
		Assert.Contains("FBScoreRender(Clone)[1]/Panel/nameTxt: Rival21", shown);
		Assert.Contains("text FBLeaderboardView(Clone)/myRank/loading: " + LM.getText("goUploadScore"), shown);
		Assert.DoesNotContain("button FBLeaderboardView(Clone)/pagePanel/preBtn", shown);
		Play.Do("click nextBtn");
		Play.Do("wait 1");
		shown = Play.Do("show");
		Assert.Contains("text FBLeaderboardView(Clone)/pagePanel/Image/Text: 2", shown);
		// Page 2 holds the 21st entry, Rival1 at score 2, and no next button.
		Assert.Contains("FBScoreRender(Clone)/Panel/orderTxt: 21", shown);
		Assert.Contains("FBScoreRender(Clone)/Panel/nameTxt: Rival1", shown);
		Assert.DoesNotContain("button FBLeaderboardView(Clone)/pagePanel/nextBtn", shown);
		Play.Do("click preBtn");
		Play.Do("wait 1");
		Assert.Equal(20, Object.FindObjectsOfType<FBScoreRender>().Length);
	}

	[Fact]
	public void ATrainingResultIsSharedAndAnswered()
	{
		AcademyResult(0);
		Play.Do("click shareBtn");
		// The share answer is logged with a POSTID line.
		Assert.Contains(Play.Log, l => l.StartsWith("POSTID: "));
	}

	[Fact]
	public void FriendsAreInvitedFromTheLeaderboard()
	{
		LeagueScreenTests.Hub();
		LeaderboardFromTheSkills();
		Play.Do("click inviteBtn");
		// The invite result is logged, and its JSON must report didComplete as true.
		Assert.Contains(Play.Log, l => l.StartsWith("invite result: ") && l.Contains("\"didComplete\":true"));
	}
}
