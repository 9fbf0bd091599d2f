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
		Assert.Contains("text StartPageView/Panel/verTxt: v 2.3.7", show);
		Assert.Contains("button StartPageView/Panel/btns/Button1", show);
		Assert.Contains("text StartPageView/Panel/btns/Button2/Text: League", show);
		Assert.Contains("image StartPageView/Panel/btns/Button2/LOCK", show);
		Assert.DoesNotContain("clearCacheBtn", show);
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
		Play.Start(() => { PlayerPrefs.SetString("LEAGUE_DATA1", "old"); PlayerPrefs.SetString("lastUsedLeagueName", "LEAGUE_DATA1"); Cookie.setPageStar(5, 1); });
		Play.Do("wait 2");
		Play.Do("click Button2");
		Assert.False(PlayerPrefs.HasKey("LEAGUE_DATA1"));
		Assert.False(PlayerPrefs.HasKey("lastUsedLeagueName"));
		Assert.Contains("text Alert(Clone)/Panel/Text: " + LM.getText("removeOldData"), Play.Do("show"));
		Play.Do("click okBtn");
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

	[Fact]
	public void EachStartButtonActsAfterTheHide()
	{
		foreach (var button in new[] { "Button1", "Button3", "Button4" })
		{
			Play.Start();
			Play.Do("wait 2");
			Play.Do("click " + button);
			Play.Do("wait 0.6");
			Assert.DoesNotContain(Play.Log, l => l.StartsWith("Exception"));
			Play.Do("wait 0.4");
			Assert.Contains(Play.Log, l => l.StartsWith("Exception"));
		}
	}
}
