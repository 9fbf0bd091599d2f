/*
 * Plain data holder for one season: player and team counts, rankings, averages and flags, plus
 * that season's round records and its biggest win and loss.
 */
using System.Collections.Generic;

/// <summary>One season of a career, as the history screens show it.</summary>
public class HistroyVO
{
	public int season;
	public int year;
	public int diffculty;
	public int team;
	public string playerName;
	public int teamOrder;
	public int scorerOrder;
	public int assistOrder;
	public int points;
	/// <summary>
	/// Starts as an empty list rather than null, so rounds can be added with no setup.
	/// </summary>
	public List<RoundRecords> roundRecords = new List<RoundRecords>();
	public bool isChampion;
	public bool isTopScorer;
	public bool isFreeKicker;
	public bool haveKeyGoal;
	public int playerGoals;
	public int playerAssist;
	public float avergyGoals;
	public float avergyAssists;
	public int playerMiss;
	public float playerAccurate;
	public int playerFreeKickGoals;
	public int playerFreeKickMiss;
	public float playerFreeAccuracy;
	public int bestTrainGoals;
	public int trainTimes;
	public int hatTrickNum;
	public int consecutiveWin;
	public int consecutiveDrawOrWin;
	public int myTeamGoals;
	public int myTeamLoseGoals;
	/// <summary>
	/// biggestWin and biggestLose stay null until something sets them.
	/// </summary>
	public RoundRecords biggestWin;
	public RoundRecords biggestLose;
	public int mostGolas;
	public int consecutiveGoal;
	public int consecutiveAssist;
}
