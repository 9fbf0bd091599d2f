/*
 * Checks three lookups after Play.Fresh: LM's texts in the current language with formatted
 * arguments, Cookie's page stars and unlocking, and the team list that TeamsConfigProxy reads from
 * the teams file.
 */
using UnityEngine;
using Xunit;

public class CoreTests
{
	[Fact]
	public void LMGivesTheTextOfTheCurrentLanguage()
	{
		Play.Fresh(1);
		Assert.Equal("Season 2  Round 7", LM.getText("roundAndSeasonInfo", 2, 7));
		// A key with no text comes back as the key itself.
		Assert.Equal("no_such_key", LM.getText("no_such_key"));
		LM.CURRENT_LANG = 0;
		Assert.Equal("第2赛季 第7轮", LM.getText("roundAndSeasonInfo", 2, 7));
		LM.CURRENT_LANG = 2;
		Assert.Equal("繁體中文", LM.getText("lang2"));
		Assert.Equal("紅獅", LM.getText("team1"));
	}

	[Fact]
	public void CookieUnlocksAPageWhenThePageBeforeHasAStarAndKeepsTheBestStars()
	{
		Play.Fresh();
		Assert.True(Cookie.unlocked(1));
		Assert.False(Cookie.unlocked(6));
		Cookie.setPageStar(5, 2);
		Assert.True(Cookie.unlocked(6));
		// Setting fewer stars keeps the saved best of 2.
		Cookie.setPageStar(5, 1);
		Assert.Equal(2, Cookie.getPageStar(5));
		Cookie.setPageStar(5, 3);
		Assert.Equal(3, Cookie.getPageStar(5));
	}

	[Fact]
	public void TeamsConfigProxyReadsTheTeamsFile()
	{
		Play.Fresh();
		var teams = TeamsConfigProxy.instance;
		Assert.Equal(50, teams.teamNum);
		Assert.Equal(5, teams.getTeamList().FindAll(t => t.isSpecialTeam).Count);
		var t1 = teams.getTeamVOByID(1);
		Assert.Equal(3, t1.attackPlayers.Count);
		Assert.Equal(3, t1.middlePlayers.Count);
		Assert.Equal("Red Lions", t1.name);
		Assert.Equal("teammarks/t1", t1.icon);
		// There are 50 teams, so id 51 finds none and gives null.
		Assert.Null(teams.getTeamVOByID(51));
	}
}
