/*
 * xUnit tests that drive the game from its first scene through Play.Start, which takes an optional
 * setup callback, and Play.Do, which sends text commands (show, wait, click, key, pause, resume)
 * and returns a string. The tests check that returned text together with scene objects,
 * PlayerPrefs, Cookie and the Play.Log lines. Each test begins with its own Play.Start, and "wait
 * 2" comes before most start-page clicks.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
	[Fact]
	public void TheFirstSceneHandsOverToTheStartPage()
	{
		Play.Start();
		string show = Play.Do("show");
		Assert.Equal("StartScene", SceneManager.GetActiveScene().name);
		// The show output has one line per visible element, written as "kind path" and, for text,
		// ": value". Tests match whole lines or substrings of it.
		Assert.Contains("text StartPageView/Panel/verTxt: v 2.3.7", show);
		Assert.Contains("button StartPageView/Panel/btns/Button1", show);
		Assert.Contains("text StartPageView/Panel/btns/Button2/Text: League", show);
		Assert.Contains("image StartPageView/Panel/btns/Button2/LOCK", show);
		Assert.DoesNotContain("clearCacheBtn", show);
		// With -1 as the default, this checks that starting the game stored a language id, not
		// that the key was already there.
		Assert.Equal(1, PlayerPrefs.GetInt("langID", -1));
	}

	[Fact]
	public void TheLockedLeagueAlertClosesWithAShakeOfTheChallengeButton()
	{
		Play.Start();
		Play.Do("wait 2");
		var button1 = GameObject.Find("StartPageView/Panel/btns/Button1").transform;
		Vector3 rest = button1.localPosition;
		Play.Do("click Button2");
		Assert.Contains("text Alert(Clone)/Panel/Text: " + LM.getText("leagueUnlockAlert"), Play.Do("show"));
		Play.Do("click okBtn");
		Play.Do("wait 0.3");
		Assert.DoesNotContain("Alert(Clone)", Play.Do("show"));
		Assert.NotEqual(rest, button1.localPosition);
		Play.Do("wait 1.5");
		Assert.Equal(rest, button1.localPosition);
	}

	[Fact]
	public void OldLeagueDataIsRemovedAndOKTriesTheLeagueAgain()
	{
		// The setup callback fills in a stale league save, a last-used name and a page star before
		// the start page reads them.
		Play.Start(() => { PlayerPrefs.SetString("LEAGUE_DATA1", "old"); PlayerPrefs.SetString("lastUsedLeagueName", "LEAGUE_DATA1"); Cookie.setPageStar(5, 1); });
		Play.Do("wait 2");
		Play.Do("click Button2");
		Assert.False(PlayerPrefs.HasKey("LEAGUE_DATA1"));
		Assert.False(PlayerPrefs.HasKey("lastUsedLeagueName"));
		Assert.Contains("text Alert(Clone)/Panel/Text: " + LM.getText("removeOldData"), Play.Do("show"));
		Play.Do("click okBtn");
		// A click that the game refuses returns this message instead of failing. Here it shows
		// that input is blocked while OK moves on to the league.
		Assert.Contains("does not take the tap now", Play.Do("click Button1"));
		Play.Do("wait 1");
		Assert.Null(GameObject.Find("StartPageView"));
		Assert.Equal(GameMode.LEAGUE, GameSession.mode);
	}

	[Fact]
	public void EscapeAsksBeforeQuitting()
	{
		Play.Start();
		Play.Do("key Escape");
		Assert.Contains(LM.getText("quitGameAlert"), Play.Do("show"));
		Play.Do("click cancelBtn");
		Assert.DoesNotContain("Alert(Clone)", Play.Do("show"));
		Play.Do("key Escape");
		Play.Do("click okBtn");
		Assert.True(Application.quitRequested);
	}

	/// <summary>
	/// Reads the shared material on an avatar's body mesh so it can be compared by reference with
	/// the loaded kit material.
	/// </summary>
	static Material KitPart(string avatar, int kit) =>
		GameObject.Find("ChooseKitView(Clone)/" + avatar + "/body/stand/body").GetComponent<MeshRenderer>().sharedMaterial;

	[Fact]
	public void KitsAreChosenSavedAndShownOnTheAvatars()
	{
		Play.Start();
		Play.Do("wait 2");
		Play.Do("click Button3");
		Play.Do("wait 1");
		Assert.Null(GameObject.Find("StartPageView"));
		Play.Do("click KitRender(Clone)[5]");
		Play.Do("click oBtn");
		Play.Do("click KitRender(Clone)[7]");
		Assert.Equal(5, Cookie.friendCloth);
		Assert.Equal(7, Cookie.enemyCloth);
		Assert.Same(Resources.Load<Material>("clothes/5/body"), KitPart("avatarFriend", 5));
		Assert.Same(Resources.Load<Material>("clothes/7/body"), KitPart("avatarEnemy", 7));
		Play.Do("click btnBg/okBtn");
		Play.Do("wait 1.2");
		Assert.Null(GameObject.Find("ChooseKitView(Clone)"));
		Assert.Contains("button StartPageView(Clone)/Panel/btns/Button3", Play.Do("show"));
		Assert.Equal(7, PlayerPrefs.GetInt("enemyCloth"));
	}

	[Fact]
	public void TheSameKitForBothTeamsIsRefused()
	{
		Play.Start();
		Play.Do("wait 2");
		Play.Do("click Button3");
		Play.Do("wait 1");
		Play.Do("click KitRender(Clone)[2]");
		Play.Do("click btnBg/okBtn");
		Play.Do("wait 1.2");
		Assert.Contains("text Alert(Clone)/Panel/Text: " + LM.getText("sameKitAlert"), Play.Do("show"));
		Assert.NotNull(GameObject.Find("ChooseKitView(Clone)"));
	}

	[Fact]
	public void TheChosenLanguageRebuildsTheStartPageInIt()
	{
		Play.Start();
		Play.Do("wait 2");
		Play.Do("click Button5");
		Play.Do("wait 1.5");
		Assert.Contains("text ChooseLangView(Clone)/Panel/list/LangRender(Clone)[3]/Text: 繁體中文", Play.Do("show"));
		Play.Do("click LangRender(Clone)[1]");
		Play.Do("wait 1");
		// Clicking the entry shown as [1] sets langID to 0. The start page is then rebuilt and its
		// Button1 label appears in Chinese.
		Assert.Equal(0, Cookie.langID);
		string show = Play.Do("show");
		Assert.DoesNotContain("ChooseLangView", show);
		Assert.Contains("text StartPageView(Clone)/Panel/btns/Button1/Text: 挑战", show);
	}

	[Fact]
	public void APurchaseIsAnsweredUnpaidAndTheStoreCheckRevokesAForgedFlag()
	{
		// The flag is set before start-up, and the assert right after shows that start-up has
		// already cleared it.
		Play.Start(() => Cookie.isAuthorizedVersion = true);
		Assert.False(Cookie.isAuthorizedVersion);
		Play.Do("wait 2");
		Play.Do("click Button4");
		Play.Do("wait 1.5");
		Assert.DoesNotContain("restoreBtn", Play.Do("show"));
		Play.Do("click buyBtn");
		Assert.True(GameObject.Find("PurchaseView(Clone)/Panel/loading") != null);
		Play.Do("wait 0.5");
		Assert.Null(GameObject.Find("PurchaseView(Clone)"));
		Assert.Contains("button StartPageView(Clone)/Panel/btns/Button4", Play.Do("show"));
		Assert.False(Cookie.isAuthorizedVersion);
	}

	[Fact]
	public void TheBannerShowsWithTheStartPageOnly()
	{
		Play.Start();
		Assert.True(ADManager.instance.bannerVisible);
		Play.Do("wait 2");
		Play.Do("click Button3");
		Play.Do("wait 1");
		Assert.False(ADManager.instance.bannerVisible);
		Assert.DoesNotContain("banner ad shown", Play.Do("show"));
	}

	[Fact]
	public void PausingSchedulesTheRemindersAndResumingCancelsThem()
	{
		Play.Start();
		Play.Do("pause");
		// Exactly two reminders of the first kind are logged on pause. Each line starts with
		// "notification in" and ends with the localized text.
		Assert.Equal(2, Play.Log.Count(l => l.StartsWith("notification in") && l.EndsWith(LM.getText("notification1"))));
		Play.Do("resume");
		Assert.Contains("notifications cancelled", Play.Log);

		// A second Play.Start in the same test restarts with a league status for player "Tester"
		// as the current league. Pausing then logs a reminder six days ahead, written as
		// 6.00:00:00, that includes the player name.
		Play.Start(() =>
		{
			new InitLeagueStatusCommand().excute(0, 10, "Tester", 20, 1, 1);
			CookieForLeague.setCurrentLeauge(0);
		});
		Play.Do("pause");
		Assert.Contains("notification in 6.00:00:00: " + LM.getText("gameName") + " - " + LM.getText("notification2", "Tester"), Play.Log);
	}
}
