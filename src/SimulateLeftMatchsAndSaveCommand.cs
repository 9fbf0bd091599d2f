/*
 * Finishes a league round. It records the player's match in the league status, quick-simulates
 * every other fixture of that round and records those too, then appends a round record for the
 * player. It also adjusts skill points, training and goal attempts, and saves. The results of the
 * other matches are returned, and the list is empty if the round exceeds the total or no league
 * data exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SimulateLeftMatchsAndSaveCommand
{

	public List<MatchResult> excute(MatchResult myMatchResult,int round)
	{
		List<MatchResult> res = new List<MatchResult>();
		if (round > TeamsConfigProxy.instance.totalRounds)
		{
			Debug.LogWarning("round is bigger than maxRounds " + round);
			return res;
		}
		// The fixtures are fetched for the round being finished, before the round number is
		// advanced.
		List<EncounterVO> encounters = EncounterUtil.getEncounterList(round);
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		if (vo == null) {
			Debug.LogWarning (" fatal error , data is broken !");
			return res;
		}
		// Advances both the stored round and the local variable, so record.round and
		// lastAwardGoalAttemptRound hold the next round; finishing round 3 stores 4.
		vo.round = round = round+1;
		int myTeam = vo.myTeam;
		new UpdateLeagueStatusCommand ().excute(myMatchResult,vo);
		foreach (EncounterVO e in encounters)
		{
			// Skips the player's own fixture, which was already applied above.
			if (e.team1 != myTeam && e.team2 != myTeam)
			{
				MatchResult result = QuickSimulateMatchUtil.getResult(e.team1,e.team2,vo.difficulty);
				new UpdateLeagueStatusCommand().excute(result,vo);
				res.Add(result);
			}
		}
		RoundRecords record = new RoundRecords();
		record.playerGoals = myMatchResult.playerGoals;
		record.playerMiss = myMatchResult.playerMiss;
		record.freeKickGoal = myMatchResult.freeKickGoal;
		record.freeKickMiss = myMatchResult.freeKickMiss;
		record.keyGoals = myMatchResult.keyGoal;
		record.assist = myMatchResult.assist;
		record.myTeam = myTeam;
		record.opponentTeam = myMatchResult.team1 == myTeam?myMatchResult.team2:myMatchResult.team1;
		record.isHome = myMatchResult.team1 == myTeam;
		record.round = round;
		// Win gives 3 points, loss 0 and draw 1; if no test matches, points stays at its default.
		if (myMatchResult.isWin(myTeam))
		{
			record.points = 3;
		}
		if (myMatchResult.isLose(myTeam))
		{
			record.points = 0;
		}
		if (myMatchResult.isDraw(myTeam))
		{
			record.points = 1;
		}
		record.myTeamGoals = myMatchResult.team1 == myTeam?myMatchResult.team1Goals:myMatchResult.team2Goals;
		record.opponentGoals = myMatchResult.team1 == myTeam?myMatchResult.team2Goals:myMatchResult.team1Goals;
		vo.records.Add(record);
		if (!vo.isSkillFull)
		{
			// Scoring or assisting gives a 50% chance of one skill point, but only while the
			// skills are not full.
			if (record.playerGoals>0 || record.assist>0)
			{
				// already authorized! add skillpoints
				if (Cookie.isAuthorizedVersion && UnityEngine.Random.Range(0f,1f)<0.5f)
				{
					vo.skillPoints ++;
				}
			}
		}
		vo.resetTraining();
		if (myMatchResult.useGoalAttempt)
		{
			vo.goalAttempt--;
			// The goal-attempt count never drops below zero.
			if (vo.goalAttempt<0)
			{
				vo.goalAttempt = 0;
			}
		}
		if (myMatchResult.awardGoalAttempt)
		{
			vo.goalAttempt++;
			vo.lastAwardGoalAttemptRound = round;
		}
		CookieForLeague.saveCurrentLeague();
		return res;
	}
}
