/*
 * Folds one season of a career into a HistroyVO. Table place, scorer and assist ranks and the
 * free-kick, key-goal and win-streak figures come from StatisticsUtil. Totals, best and worst
 * rounds and streaks come from a single pass over vo.records in play order, and the averages and
 * accuracies are worked out after it.
 */
using System.Collections.Generic;

/// <summary>
/// Makes the history entry of a career's current season. The StatisticsUtil figures read
/// CookieForLeague.currentLeagueData, the career being played.
/// </summary>
public static class MakeHistroyVOUtil
{
	public static HistroyVO make(LeagueStatusVO vo)
	{
		HistroyVO hv = new HistroyVO();
		hv.season = vo.season;
		// Season 1 is startYear itself; season 3 is startYear + 2.
		hv.year = vo.startYear + vo.season - 1;
		hv.diffculty = vo.difficulty;
		hv.team = vo.myTeam;
		hv.playerName = vo.myPlayerName;
		hv.teamOrder = StatisticsUtil.teamOrder;
		hv.scorerOrder = StatisticsUtil.scorerOrder;
		hv.assistOrder = StatisticsUtil.assistOrder;
		// A copy, as the season's records are cleared when the next season starts.
		hv.roundRecords = new List<RoundRecords>(vo.records);
		// Both titles need the season to be over (round past totalRounds), so first place in
		// mid-season is not a title.
		hv.isChampion = vo.isSeasonEnd && hv.teamOrder == 1;
		hv.isTopScorer = vo.isSeasonEnd && StatisticsUtil.isTopScorer;
		hv.isFreeKicker = StatisticsUtil.isFreeKicker;
		hv.haveKeyGoal = StatisticsUtil.haveKeyGoal;
		hv.consecutiveWin = StatisticsUtil.consecutiveWin;
		hv.bestTrainGoals = vo.bestTrainGoals;
		hv.trainTimes = vo.trainTimes;

		int drawOrWin = 0;
		int goalRun = 0;
		int assistRun = 0;
		foreach (RoundRecords r in vo.records)
		{
			hv.points += r.points;
			hv.playerGoals += r.playerGoals;
			hv.playerAssist += r.assist;
			hv.playerMiss += r.playerMiss;
			hv.playerFreeKickGoals += r.freeKickGoal;
			hv.playerFreeKickMiss += r.freeKickMiss;
			hv.myTeamGoals += r.myTeamGoals;
			hv.myTeamLoseGoals += r.opponentGoals;
			if (r.playerGoals >= 3)
			{
				hv.hatTrickNum++;
			}
			if (r.playerGoals > hv.mostGolas)
			{
				hv.mostGolas = r.playerGoals;
			}
			int diff = r.myTeamGoals - r.opponentGoals;
			// A strictly bigger margin is needed, so on a tie the earlier round stays; a draw
			// (diff 0) is neither a win nor a loss.
			if (diff > 0 && (hv.biggestWin == null || diff > hv.biggestWin.myTeamGoals - hv.biggestWin.opponentGoals))
			{
				hv.biggestWin = r;
			}
			if (diff < 0 && (hv.biggestLose == null || diff < hv.biggestLose.myTeamGoals - hv.biggestLose.opponentGoals))
			{
				hv.biggestLose = r;
			}
			// A round with at least one point extends the run and a pointless one resets it:
			// points 3, 1, 0, 3 give runs 1, 2, 0, 1 and a best of 2.
			drawOrWin = r.points >= 1 ? drawOrWin + 1 : 0;
			goalRun = r.playerGoals > 0 ? goalRun + 1 : 0;
			assistRun = r.assist > 0 ? assistRun + 1 : 0;
			if (drawOrWin > hv.consecutiveDrawOrWin)
			{
				hv.consecutiveDrawOrWin = drawOrWin;
			}
			if (goalRun > hv.consecutiveGoal)
			{
				hv.consecutiveGoal = goalRun;
			}
			if (assistRun > hv.consecutiveAssist)
			{
				hv.consecutiveAssist = assistRun;
			}
		}
		int matchs = vo.records.Count;
		hv.avergyGoals = matchs == 0 ? 0 : hv.playerGoals * 1.0f / matchs;
		hv.avergyAssists = matchs == 0 ? 0 : hv.playerAssist * 1.0f / matchs;
		// Goals over shots: 3 goals and 1 miss give 0.75.
		hv.playerAccurate = hv.playerGoals * 1.0f / (hv.playerGoals + hv.playerMiss);
		hv.playerFreeAccuracy = hv.playerFreeKickGoals * 1.0f / (hv.playerFreeKickGoals + hv.playerFreeKickMiss);
		return hv;
	}
}
