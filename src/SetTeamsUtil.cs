/*
 * Builds the lists of team ids for a league season. The first season takes the 19 weakest rival
 * teams and inserts the player's team at a random position. Each later season keeps the current
 * list but replaces up to five "down" teams with five "up" teams, choosing the up teams by
 * difficulty and sometimes by special-team status. resetTeamStatus rebuilds the per-team status
 * records for the current team list, and the two diff helpers compare old and new id lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class SetTeamsUtil
{

	public static List<int> getFirstSeasonTeams(int myTeam)
	{
		List<TeamVO> allTeams = TeamsConfigProxy.instance.getTeamList();
		List<TeamVO> teams = new List<TeamVO>(allTeams);
		// Excludes the player's team so that it can be inserted at a chosen spot later.
		List<TeamVO> rivals = teams.FindAll(delegate(TeamVO p)
		{
						return p.id != myTeam;
				});
		// Sorts by ascending strength, so the 19 ids kept below are the weakest rivals.
		rivals.Sort(delegate(TeamVO p1, TeamVO p2)
		{
			if (p1.strength < p2.strength)
			{
				return -1;
			}
			else if (p1.strength > p2.strength)
			{
				return 1;
			}
			return 0;
		});
		
		
		List<int> res = new List<int>();
		rivals.ForEach(delegate(TeamVO p)
		{
			if (res.Count < 19)
			{
				res.Add(p.id);
			}
		});
		
		
		// The integer overload of Random.Range excludes its upper bound, so the index runs from 0
		// to Count-2; with 19 rivals the player's team lands in positions 0 through 17 of a 20-id
		// list.
		int insertIndex = UnityEngine.Random.Range(0, res.Count-1);
		res.Insert(insertIndex, myTeam);
		return res;
	}

	public static List<int> getNextSeasonTeams(LeagueStatusVO statsuVO, int oldTeam)
	{
		// In degrade mode the strongest current teams leave; otherwise the teams leave by
		// standings order.
		bool isInDegrade = StatisticsUtil.isInDegrade(oldTeam);
		
		List<int> downTeams = new List<int>();
		List<int> currentTeams = statsuVO.getCurrentTeams();
		if (isInDegrade)
		{
			List<int> copys = new List<int>(currentTeams);
			// Sorts by descending strength, so the loop below collects the five strongest current
			// teams other than the player's.
			copys.Sort(delegate (int p1,int p2){
				if (TeamsConfigProxy.instance.getTeamVOByID(p1).strength > TeamsConfigProxy.instance.getTeamVOByID(p2).strength)
				{
					return -1;
				}
				else if (TeamsConfigProxy.instance.getTeamVOByID(p1).strength < TeamsConfigProxy.instance.getTeamVOByID(p2).strength)
				{
					return 1;
				}
				return 0;
			});
			for (int m = 0;m<copys.Count;m++)
			{
				if (copys[m] != statsuVO.myTeam)
				{
					downTeams.Add(copys[m]);
					if (downTeams.Count>=5)
					{
						break;
					}
				}
				
			}
		}
		else
		{
			List<TeamStatusVO> sortedTeams = StatisticsUtil.getSortedTeams();
			// Walks getSortedTeams from its last entry and collects up to five ids other than the
			// player's.
			for (int m = sortedTeams.Count-1;m>=0;m--)
			{
				if (sortedTeams[m].id != statsuVO.myTeam)
				{
					downTeams.Add(sortedTeams[m].id);
					if (downTeams.Count>=5)
					{
						break;
					}
				}
				
			}
		}
		
		// Candidates are configured teams that are not in the current league, are not special and
		// are not the player's team, sorted weakest first.
		List<TeamVO> firstDivision = TeamsConfigProxy.instance.getTeamList().FindAll(delegate(TeamVO p){
			return currentTeams.IndexOf(p.id) ==-1&&!p.isSpecialTeam&&p.id != statsuVO.myTeam;
		});
		firstDivision.Sort(delegate (TeamVO p1,TeamVO p2){
			if (p1.strength < p2.strength)
			{
				return -1;
			}
			else if (p1.strength > p2.strength)
			{
				return 1;
			}
			return 0;
		});
		List<int> upTeams = new List<int>();
		int division = 5;
		// The difficulty picks a window of five candidates, and degrade mode moves it up one
		// window; the result is clamped to [0, Count-5]. For example, difficulty 3 gives 5, or 10
		// in degrade mode, and difficulty 1 gives -5, which is clamped to 0.
		int startIndex = (statsuVO.difficulty-2)*division;
		if (isInDegrade)
		{
			startIndex += division;
		}
		if (startIndex<0)
		{
			startIndex = 0;
		}
		if (startIndex>firstDivision.Count-division)
		{
			startIndex = firstDivision.Count - division;
		}
		for (int m = startIndex;m<startIndex+division;m++)
		{
			upTeams.Add(firstDivision[m].id);
		}
		// The comparer returns a random sign, so the order of the five incoming teams is
		// randomized; this order decides which outgoing team each one replaces.
		upTeams.Sort(delegate (int p1,int p2){
			return UnityEngine.Random.Range(0f,1f)<0.5f?1:-1;
		});
		
		// After a last season at difficulty 5 or higher with a finish of 3rd or better, each
		// special team not already present overwrites the up slot with its own index.
		if (statsuVO.histroy.Count>0 && statsuVO.histroy[statsuVO.histroy.Count-1].diffculty>=5 && statsuVO.histroy[statsuVO.histroy.Count-1].teamOrder <=3)
		{
			List<TeamVO> specialTeams = TeamsConfigProxy.instance.getTeamList().FindAll(delegate (TeamVO p){
						return p.isSpecialTeam;
				});
			for (int i = 0;i<specialTeams.Count;i++)
			{
				if (currentTeams.IndexOf(specialTeams[i].id) ==-1 && specialTeams[i].id!=statsuVO.myTeam)
				{
					upTeams[i] = specialTeams[i].id;
				}
			}
		}
		
		List<int> necxtSeasonTeams = new List<int>(currentTeams);
		// Each outgoing team keeps its position and is replaced by the up team at the same index
		// in downTeams. If downTeams has 5 ids, index k maps to upTeams[k].
		for (int m = 0;m<necxtSeasonTeams.Count;m++)
		{
			if (downTeams.IndexOf(necxtSeasonTeams[m])!=-1)
			{
				necxtSeasonTeams[m] = upTeams[downTeams.IndexOf(necxtSeasonTeams[m])];
			}
		}
		return necxtSeasonTeams;
		
	}

	public static void resetTeamStatus(LeagueStatusVO vo)
	{
		// Discards all earlier status and creates a fresh record for each current team id.
		vo.teamsStatus = new List<TeamStatusVO>();
		List<int> ids = vo.getCurrentTeams();
		foreach (int id in ids)
		{
			TeamStatusVO s = new TeamStatusVO();
			s.id = id;
			s.simpleRoundRecords = new List<SimpleRoundRecords>();
			
			s.aiPlayerGoals = new List<int>();
			// Adds one zero goal counter per attack player and, below, one zero assist counter per
			// middle player, so each counter lines up by index with the configured player lists.
			TeamsConfigProxy.instance.getTeamVOByID(id).attackPlayers.ForEach(delegate (string p){
						s.aiPlayerGoals.Add(0);
				});
			
			s.aiPlayerAssits = new List<int>();
			TeamsConfigProxy.instance.getTeamVOByID(id).middlePlayers.ForEach(delegate (string p){
						s.aiPlayerAssits.Add(0);
				});
			
			vo.teamsStatus.Add(s);
		}
	}

	/// <summary>
	/// Returns the ids in oldTeams that are absent from newTeams, keeping their order and any
	/// duplicates.
	/// </summary>
	public static List<int> getRemovedTeams(List<int> oldTeams, List<int> newTeams)
	{
		List<int> res = new List<int> ();
		oldTeams.ForEach (delegate(int p) {
			if (newTeams.IndexOf (p) < 0) {
				res.Add (p);
			}
		});
		return res;
	}

	/// <summary>
	/// The mirror of getRemovedTeams: returns the ids in newTeams that are absent from oldTeams.
	/// </summary>
	public static List<int> getAddedTeams(List<int> oldTeams, List<int> newTeams)
	{
		List<int> res = new List<int> ();
		newTeams.ForEach (delegate(int p) {
			if (oldTeams.IndexOf (p) < 0) {
				res.Add (p);
			}
		});
		return res;
	}
}
