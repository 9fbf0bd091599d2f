/*
 * Records a goal on a level, opens its replay and checks the replay controls, saving, the library
 * after a restart, play-all and match highlights. GoalsReplay scores on level 1 and taps through
 * to the replay that follows. Cookie.isAuthorizedVersion decides whether saving is allowed or the
 * purchase view opens. SavedReplayInTheLibrary saves a replay, checks the first two bytes of the
 * saved file, restarts the game and opens the library from the start page.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ReplayTests
{
	/// <summary>A goal on the first level, its replay taken from the offer that follows it.</summary>
	static void GoalsReplay(bool paid = false)
	{
		KickTests.StartLevel(1);
		// Set after StartLevel has started the level.
		if (paid) Cookie.isAuthorizedVersion = true;
		KickTests.Aim(GameConfig.doorPos, 0.8f);
		KickTests.Tap(-40);
		// Polls for up to 4 seconds for the kick to end.
		for (int i = 0; i < 40 && !GameSession.instance.isEnd; i++) Play.Do("wait 0.1");
		Play.Do("wait 1");
		Play.Do("click TouchToContinue/Panel");
		Play.Do("wait 1");
		Assert.Contains("replay seen through ReplayCamBack", Play.Do("show"));
	}

	/// <summary>A saved goal's replay, then the game started again and its replays opened from the start page.</summary>
	static void SavedReplayInTheLibrary()
	{
		GoalsReplay(paid: true);
		Play.Do("click saveBtn");
		Play.Do("wait 1");
		Assert.Contains("text GameHint(Clone)/Panel/Text: " + LM.getText("saveSucess"), Play.Do("show"));
		Assert.Equal(new byte[] { 0x1f, 0x8b }, File.ReadAllBytes(CookieForReplay.folderPath + CookieForReplay.getReplayList().Single().name).Take(2));
		Play.Restart();
		// Restart resets every static field, so the paid flag must be set again.
		Cookie.isAuthorizedVersion = true;
		Play.Do("wait 2");
		Play.Do("click Button6");
		Play.Do("wait 1.5");
		Assert.Equal("ReplayScene", SceneManager.GetActiveScene().name);
		Assert.Contains("text ReplayView/Panel/top/Text: " + LM.getText("replays") + "(1/50)", Play.Do("show"));
	}

	[Fact]
	public void AGoalsReplayIsScrubbedPausedSeenThroughAnotherCameraAndClosedToTheNextLevel()
	{
		GoalsReplay();
		var frames = ReplayManager.data.frames.Count;
		// The slider runs from frame 0 to the last recorded frame.
		Assert.Contains("slider Field/UI/ReplayUI/controlSlider: 0 of 0.." + (frames - 1), Play.Do("show"));
		Play.Do("slide controlSlider 10");
		// Playback continues after the slide, so the frame is checked in a range of 10 to 12.
		Assert.InRange(ReplayManager.instance.currentFrame, 10, 12);
		Assert.False(ReplayManager.instance.paused);
		// playBtn pauses, and the frame then stays put for half a second.
		Play.Do("click playBtn");
		int frame = ReplayManager.instance.currentFrame;
		Play.Do("wait 0.5");
		Assert.Equal(frame, ReplayManager.instance.currentFrame);
		// A touch switches to the forward camera and hides the camera-switch hint.
		Play.Do("touch 400 300");
		var shown = Play.Do("show");
		Assert.Contains("replay seen through ReplayCamForward", shown);
		Assert.DoesNotContain("SwithReplayCamHint", shown);
		Play.Do("click ReplayUI/closeBtn");
		Play.Do("wait 2");
		Assert.False(GameSession.isReplay);
		// Closing the replay ends replay mode and moves on to level 2.
		Assert.Equal(2, GameSession.level);
	}

	[Fact]
	public void TheReplayKeyBeforeAPenaltysFirstRecordedFrameStartsNoReplay()
	{
		KickTests.StartLevel(5);
		// Level 5 has recorded no frames yet when the replay key is pressed.
		Assert.Empty(ReplayManager.data.frames);
		Play.Do("key R");
		Play.Do("wait 1");
		Assert.False(GameSession.isReplay);
		// Pressing R with no frames must not log an exception.
		Assert.DoesNotContain(Play.Log, l => l.Contains("Exception"));
	}

	[Fact]
	public void UnpaidAReplayIsNotSavedButOffersThePurchaseAndTheLibraryShowsItsHintAndNoList()
	{
		GoalsReplay();
		Play.Do("click saveBtn");
		Play.Do("wait 1");
		// Unpaid, saving opens the purchase view and writes nothing to the replay list.
		Assert.NotNull(GameObject.Find("PurchaseView(Clone)"));
		Assert.Empty(CookieForReplay.getReplayList());
		Play.Restart();
		Play.Do("wait 2");
		Play.Do("click Button6");
		Play.Do("wait 1.5");
		var shown = Play.Do("show");
		Assert.Contains("text ReplayView/Panel/hint2/Text: " + LM.getText("unlockReplays"), shown);
		Assert.DoesNotContain("ReplayRender", shown);
	}

	[Fact]
	public void ASavedReplayIsListedAfterARestartPlayedAndClosedBackToTheListAndTheStartPage()
	{
		SavedReplayInTheLibrary();
		Play.Do("click ReplayRender(Clone)/Panel/control/playBtn");
		Play.Do("wait 1");
		Assert.Contains("replay seen through ReplayCamBack", Play.Do("show"));
		Assert.Equal(GameMode.REPLAY, GameSession.mode);
		Play.Do("click ReplayUI/closeBtn");
		Play.Do("wait 1");
		Assert.Equal("ReplayScene", SceneManager.GetActiveScene().name);
		Play.Do("click ReplayView/Panel/top/closeBtn");
		Play.Do("wait 1.5");
		Assert.Equal("StartScene", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void PlayAllLoadsTheSavedReplaysOneAfterAnotherUntilClosed()
	{
		SavedReplayInTheLibrary();
		Play.Do("click playAllBtn");
		Play.Do("wait 1.5");
		Assert.Equal("KickScene", SceneManager.GetActiveScene().name);
		Play.Do("wait 6");
		// With one saved replay, at least two logged loads within 6 seconds show that play-all
		// starts it again.
		Assert.True(Play.Log.Count(l => l.EndsWith(".rp0")) >= 2);
		Play.Do("click ReplayUI/closeBtn");
		Play.Do("wait 1");
		Assert.Equal("ReplayScene", SceneManager.GetActiveScene().name);
		// Closing play-all returns to the library and leaves no ReplayAllControler behind.
		Assert.Empty(Object.FindObjectsOfType<ReplayAllControler>());
	}

	[Fact]
	public void AMatchsHighlightIsPlayedAndClosedBackToTheMatch()
	{
		MatchTests.StartMatch();
		MatchTests.FullTime();
		int kicks = MatchSimulator.instance.replays.Count;
		Play.Do("click highLightBtn");
		Play.Do("wait 1");
		Play.Do("click HighLightRender(Clone)[1]");
		Play.Do("wait 1");
		Assert.Contains("replay seen through ReplayCamBack", Play.Do("show"));
		// The replay played is the same object as the first highlight's.
		Assert.Same(MatchSimulator.instance.replays[0].replay, ReplayManager.data);
		Play.Do("click ReplayUI/closeBtn");
		Play.Do("wait 1.5");
		Assert.Equal("LeagueScene", SceneManager.GetActiveScene().name);
		Assert.Contains("button HighLightsView(Clone)/Panel/mask/list/HighLightRender(Clone)[1]", Play.Do("show"));
		// Watching a highlight keeps the highlight list, and the match stays finished.
		Assert.Equal(kicks, MatchSimulator.instance.replays.Count);
		Assert.False(MatchSimulator.instance.isRunning);
	}
}
