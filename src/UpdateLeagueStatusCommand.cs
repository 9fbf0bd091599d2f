/*
 * Applies one finished match to the league data in place. Both teams' entries in vo.teamsStatus
 * get their scorer and assist counts, win/draw/loss, goals for and against and played rounds
 * raised, and each gets a SimpleRoundRecords entry. team1 is recorded as home and team2 as away,
 * each with its own and its opponent's goals swapped to match.
 */
using UnityEngine;

class UpdateLeagueStatusCommand {

	//计算赛程后的工作，修改数据
	public void excute(MatchResult result, LeagueStatusVO vo) {
		// result.team1 must match an id in teamsStatus.
		TeamStatusVO team1 = vo.teamsStatus.Find (p => p.id == result.team1);
		// Each entry is a player index and a repeated index counts again: [2,2] adds two goals to
		// player 2. Out-of-range indexes are logged and skipped.
		result.team1GoalPlayers.ForEach (p => {
			if(p<team1.aiPlayerGoals.Count && p>= 0){
				team1.aiPlayerGoals[p] ++;
			}else{
				Debug.LogWarning("playerGoals is not correct "+team1.aiPlayerGoals);
			} 
		});
		result.team1AssitsPlayers.ForEach (p => {
			if(p<team1.aiPlayerAssits.Count && p>=0){
				team1.aiPlayerAssits[p] ++;
			}else{
				Debug.LogWarning("playerAssits is not correct "+team1.aiPlayerAssits);
			}
		});
		// Adds 1 to whichever counters the result's checks report for this team.
		team1.win += result.isWin(team1.id)? 1:0;
		team1.lose += result.isLose(team1.id)? 1:0;
		team1.draw += result.isDraw(team1.id)? 1:0;
		// A 3-1 result adds 3 goals and 1 conceded to team1, and 1 goal and 3 conceded to team2.
		team1.goals += result.team1Goals;
		team1.beGoals += result.team2Goals;
		team1.playedRound++;

		SimpleRoundRecords srr = new SimpleRoundRecords ();
		srr.myTeam = team1.id;
		srr.isHome = true;
		srr.opponentTeam = result.team2;
		srr.myTeamGoals = result.team1Goals;
		srr.opponentGoals = result.team2Goals;
		team1.simpleRoundRecords.Add (srr);

		TeamStatusVO team2 = vo.teamsStatus.Find (p => p.id == result.team2);
		result.team2GoalPlayers.ForEach (p => {
			if(p<team2.aiPlayerGoals.Count && p>=0){
				team2.aiPlayerGoals[p] ++;
			}else{
				Debug.LogWarning("playerGoals is not correct "+team2.aiPlayerGoals);
			}
		});
		result.team2AssitsPlayers.ForEach (p => {
			if(p<team2.aiPlayerAssits.Count && p>=0){
				team2.aiPlayerAssits[p] ++;
			}else{
				Debug.LogWarning("playerAssits is not correct "+team2.aiPlayerAssits);
			}
		});
		team2.win += result.isWin(team2.id)? 1:0;
		team2.lose += result.isLose(team2.id)? 1:0;
		team2.draw += result.isDraw(team2.id)? 1:0;
		team2.goals += result.team2Goals;
		team2.beGoals += result.team1Goals;
		team2.playedRound++;

		srr = new SimpleRoundRecords ();
		srr.myTeam = team2.id;
		// The away entry mirrors the home one with the goals swapped.
		srr.isHome = false;
		srr.opponentTeam = result.team1;
		srr.myTeamGoals = result.team2Goals;
		srr.opponentGoals = result.team1Goals;
		team2.simpleRoundRecords.Add (srr);

	}
}
