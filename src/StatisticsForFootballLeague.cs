/*
 * Computes league standings, scorer and assist tables, schedules, achievement checks and a career
 * rank from the current league save in CookieForLeague.currentLeagueData, looking up team rosters
 * through TeamsConfigProxy. Members rebuild their result from that shared data on each call, so
 * repeated calls re-sort. The standings from getSortedTeams feed the position, promotion and
 * relegation queries, and getTopScores and getTopAssister feed the player ranking properties.
 * getTotalRecordInfo folds past league history and the running league into a
 * TotalLeagueRecordInfo, which getRank grades through private helpers.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


public class StatisticsUtil
{

	/// <summary>
	/// Maps the current league's team ids to config entries in order; an id missing from the config
	/// yields a null element.
	/// </summary>
	public static List<TeamVO> getCurrentTeamList(){
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		List<TeamVO> res = new List<TeamVO>();
		vo.getCurrentTeams().ForEach((int p)=>{
			res.Add(TeamsConfigProxy.instance.getTeamVOByID(p));
		});
		return res;
	}

	/// <summary>
	/// One-based standing of teamID; returns -1 when the team is not in the table, since FindIndex
	/// gives -1 and the increment is skipped.
	/// </summary>
	public static int getTeamOrder(int teamID){
		List<TeamStatusVO> arr = getSortedTeams();
		int res = arr.FindIndex((TeamStatusVO p)=>{return p.id == teamID;});
		if(res>=0){
			res++;
		}
		return res;
	}

	public static List<TeamStatusVO> getSortedTeams(){
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		// Copies the teams so sorting leaves vo.teamsStatus in its own order.
		List<TeamStatusVO> arr = new List<TeamStatusVO>();
		vo.teamsStatus.ForEach ((TeamStatusVO p) => {
			arr.Add(p);
		});
		// Orders by a single key: points times 100000, plus goal difference, plus 0.1 for the
		// user's team. Example: 50 points and +12 scores 5000012, ahead of 49 points and +90 at
		// 4900090; at equal points and difference the user's team comes first. List.Sort is not
		// stable, so other exact ties can come out in any order.
		arr.Sort((TeamStatusVO p1,TeamStatusVO p2)=>{
			double p1Val = p1.points * 100000 ;
			double p2Val = p2.points * 100000 ;

			p1Val += (p1.goals-p1.beGoals);
			p2Val += (p2.goals-p2.beGoals);

			p1Val += p1.id == vo.myTeam ? 0.1f : 0;
			p2Val += p2.id == vo.myTeam ? 0.1f :0;
			
			if(p1Val > p2Val)
				return -1;
			if(p1Val < p2Val)
				return 1;
			
			return 0;			
		});
		return arr;
	}

	/// <summary>
	/// Lists every AI attacker and the user's player with at least one goal; with sort false the
	/// list keeps build order, teams then roster slots, with the user last.
	/// </summary>
	public static List<PlayerScoreVO> getTopScores(bool sort = true){
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;

		List<PlayerScoreVO> arr = new List<PlayerScoreVO>();
		
		//加入当前其它队友进球数据
		foreach(TeamStatusVO teamVO in vo.teamsStatus){
			for(int i=0;i<teamVO.aiPlayerGoals.Count;i++){
				// Goal counts are matched to attackPlayers by position, so each team's
				// aiPlayerGoals needs no more entries than its configured attackers.
				string name = TeamsConfigProxy.instance.getTeamVOByID(teamVO.id).attackPlayers[i];
				int goals = teamVO.aiPlayerGoals[i];
				PlayerScoreVO svo = new PlayerScoreVO();
				svo.name = name;
				svo.team = teamVO.id;
				svo.goals = goals;
				if(svo.goals>0){
					arr.Add(svo);
				}
			}
		}
		
		//ADD玩家进球
		PlayerScoreVO psvo = new PlayerScoreVO();
		psvo.name = vo.myPlayerName;
		psvo.team = vo.myTeam;
		psvo.goals = vo.playerGoals;
		psvo.isPlayer = true;
		if(psvo.goals>0){
			arr.Add(psvo);
		}

		if(sort){
			sortPlayerByGoals(arr);
		}
		return arr;
	}

	public static void sortPlayerByGoals(List<PlayerScoreVO> arr){
		arr.Sort((PlayerScoreVO p1,PlayerScoreVO p2)=>{
			int p1Val = p1.goals * 10 ;
			int p2Val = p2.goals * 10;
			
			if(p1Val > p2Val)
				return -1;
			if(p1Val < p2Val)
				return 1;			
			return 0;			
		});
	}

	/// <summary>
	/// True when the user's goal total equals the leader's, so a shared top spot counts; false when
	/// nobody has scored or the user has no goals.
	/// </summary>
	public static bool isTopScorer{
		get{
			LeagueStatusVO vo = CookieForLeague.currentLeagueData;
			
			List<PlayerScoreVO> arr = getTopScores();
			if(arr.Count == 0){
				return false;
			}
			PlayerScoreVO playerVO = arr.Find((p)=>p.isPlayer);
			if(playerVO!=null && playerVO.goals==arr[0].goals){
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Same build as getTopScores, with assist counts paired by position with middlePlayers.
	/// </summary>
	public static List<PlayerAssitVO> getTopAssister(bool sort = true){
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		List<PlayerAssitVO> arr = new List<PlayerAssitVO>();
		
		//加入当前其它队友助攻数据
		foreach(TeamStatusVO teamVO in vo.teamsStatus){
			for(int i=0;i<teamVO.aiPlayerAssits.Count;i++){
				string name =  TeamsConfigProxy.instance.getTeamVOByID(teamVO.id).middlePlayers[i];
				int assits = teamVO.aiPlayerAssits[i];
				PlayerAssitVO svo = new PlayerAssitVO();
				svo.name = name;
				svo.team = teamVO.id;
				svo.assits = assits;
				if(svo.assits>0){
					arr.Add(svo);
				}
			}
		}
		
		//ADD玩家助攻
		PlayerAssitVO psvo = new PlayerAssitVO();
		psvo.name = vo.myPlayerName;
		psvo.team = vo.myTeam;
		psvo.assits = vo.playerAssists;
		psvo.isPlayer = true;
		if(psvo.assits>0){
			arr.Add(psvo);
		}
		
		if(sort){
			sortPlayerByAssits(arr);
		}
		return arr;
	}

	public static void sortPlayerByAssits(List<PlayerAssitVO> arr){
		arr.Sort((PlayerAssitVO p1,PlayerAssitVO p2)=>{
			int p1Val = p1.assits * 10 ;
			int p2Val = p2.assits * 10;
			
			if(p1Val > p2Val)
				return -1;
			if(p1Val < p2Val)
				return 1;			
			return 0;			
		});
	}

	/// <summary>
	/// One-based position of the user in the assist table, or -1 when the user has no assists and
	/// so is absent.
	/// </summary>
	public static int assistOrder{
		get{
			LeagueStatusVO vo = CookieForLeague.currentLeagueData;
			
			List<PlayerAssitVO> arr = getTopAssister();
			int res = arr.FindIndex((PlayerAssitVO p)=>p.isPlayer);
			if(res >= 0){
				return res+1;
			}
			return -1;
		}
	}

	/// <summary>
	/// Returns 1 when nobody has scored; if others scored but the user did not, Find gives null,
	/// IndexOf gives -1 and the result is 0.
	/// </summary>
	public static int scorerOrder{
		get{
			LeagueStatusVO vo = CookieForLeague.currentLeagueData;
			
			List<PlayerScoreVO> arr = getTopScores();
			if(arr.Count == 0){
				return 1;
			}
			PlayerScoreVO playerVO = arr.Find((p)=>p.isPlayer);
			return arr.IndexOf(playerVO) + 1;
		}
	}

	/// <summary>
	/// User's team standing, falling back to 1 when the team is not in the table.
	/// </summary>
	public static int teamOrder{
		get{
			LeagueStatusVO vo = CookieForLeague.currentLeagueData;
			List<TeamStatusVO> arr = getSortedTeams();
			for(int i=0;i<arr.Count;i++){
				if(arr[i].id == vo.myTeam){
					return i+1;
				}
			}
			return 1;
		}
	}

	/// <summary>
	/// Builds one entry per round for totalRounds rounds. Round i+1 uses the team's i-th
	/// simpleRoundRecords entry when present, with the home side placed in team1; later rounds take
	/// the pairing from EncounterUtil and keep goals at 0 with isDone false. teamID must exist in
	/// teamsStatus, since teamVO is used without a null check.
	/// </summary>
	public static List<ScheduleVO> getTeamSchedule(int teamID){
		List<ScheduleVO> arr = new List<ScheduleVO>();
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		TeamStatusVO teamVO = vo.teamsStatus.Find((p)=>p.id == teamID);
		for(int i=0;i<TeamsConfigProxy.instance.totalRounds;i++){
			ScheduleVO svo = new ScheduleVO();
			svo.round = i+1;

			if(i < teamVO.simpleRoundRecords.Count){
				SimpleRoundRecords rrVO = teamVO.simpleRoundRecords[i];

				svo.team1 = rrVO.isHome ?rrVO.myTeam : rrVO.opponentTeam;
				svo.team2 = !rrVO.isHome ? rrVO.myTeam : rrVO.opponentTeam;
				svo.team1Goals = rrVO.isHome ? rrVO.myTeamGoals : rrVO.opponentGoals;
				svo.team2Goals = !rrVO.isHome ? rrVO.myTeamGoals : rrVO.opponentGoals;
				svo.isDone = true;

			}else{
				EncounterVO evo = EncounterUtil.getEncounterVO(teamID,svo.round);
				svo.team1 = evo.team1;
				svo.team2 = evo.team2;
				svo.isDone = false;
			}

			arr.Add(svo);
		}
		return arr;
	}

	/// <summary>
	/// True only when the user has scored and has strictly more goals than every AI player on the
	/// user's team; a tie with any teammate gives false.
	/// </summary>
	public static bool isTopScorerInTeam{
		get{
			LeagueStatusVO vo = CookieForLeague.currentLeagueData;

			if(vo.playerGoals <= 0) return false;
			for(int i=0;i<vo.myTeamStatus.aiPlayerGoals.Count;i++){
				if(vo.myTeamStatus.aiPlayerGoals[i] >= vo.playerGoals){
					return false;
				}
			}
			return true;
		}
	}

	/// <summary>
	/// Share of shots converted over all round records, 0 when there were no attempts; for example
	/// 6 goals and 4 misses give 0.6.
	/// </summary>
	public static float playerAccurate{
		get{
			
			int totalGoals = 0;
			int totalMiss = 0;

			LeagueStatusVO vo = CookieForLeague.currentLeagueData;
			vo.records.ForEach((RoundRecords p)=>{
				totalGoals += p.playerGoals;
				totalMiss += p.playerMiss;
			});

			if(totalGoals+totalMiss == 0 ){
				return 0;
			}
			return totalGoals*1.0f/(totalGoals+totalMiss);
		}
	}
	
	/// <summary>
	/// Needs at least five free-kick goals and a success rate of 0.6 or more: 5 goals and 3 misses
	/// (0.625) pass, 5 goals and 4 misses (about 0.56) do not.
	/// </summary>
	public static bool isFreeKicker{
		get{
			
			int totalGoals = 0;
			int totalMiss = 0;
			
			LeagueStatusVO vo = CookieForLeague.currentLeagueData;
			vo.records.ForEach((RoundRecords p)=>{
				totalGoals += p.freeKickGoal;
				totalMiss += p.freeKickMiss;
			});
			
			if(totalGoals+totalMiss == 0 ){
				return false;
			}
			return totalGoals>=5 && totalGoals*1.0f/(totalGoals+totalMiss) >= 0.6f;
		}
	}

	/// <summary>
	/// Requires at least one goal per round of a full season (totalRounds) and no recorded round
	/// without either a goal or an assist.
	/// </summary>
	public static bool isPerfectForward{
		get{
			LeagueStatusVO vo = CookieForLeague.currentLeagueData;

			if(vo.playerGoals < TeamsConfigProxy.instance.totalRounds) return false;
			System.Predicate<RoundRecords>noContribution=(RoundRecords p)=>{
				return p.playerGoals<=0 && !(p.assist>0);
			};
			RoundRecords record = vo.records.Find(noContribution);
			return record == null;
		}
	}
	
	public static bool haveHatTrick{
		get{
			LeagueStatusVO vo = CookieForLeague.currentLeagueData;

			RoundRecords record = vo.records.Find(delegate(RoundRecords p) {
				return p.playerGoals>=3;
			});
			return record != null;
		}
	}
	
	public static bool haveKeyGoal{
		get{
			LeagueStatusVO vo = CookieForLeague.currentLeagueData;

			RoundRecords record = vo.records.Find(delegate(RoundRecords p) {
				return p.keyGoals>=1;
			});
			return record != null;
		}
	}
	
	/// <summary>
	/// Longest run of consecutive records worth 3 points; the check after the loop covers a run
	/// lasting to the last record. Example: W W D W W W gives 3.
	/// </summary>
	public static int consecutiveWin{
		get{
			LeagueStatusVO vo = CookieForLeague.currentLeagueData;

			int maxRound = 0;
			int currentRound = 0;
			vo.records.ForEach(delegate(RoundRecords p) {				
				if(p.points == 3){
					currentRound++;
				}else{
					if(currentRound > maxRound){
						maxRound = currentRound;
					}
					currentRound = 0;
				}
			});
			if(currentRound > maxRound){
				maxRound = currentRound;
			}
			return maxRound;
		}
	}
	
	/// <summary>
	/// Relegation zone is position 16 or lower; a team not in the table gives false.
	/// </summary>
	public static bool isInDegrade(int team){
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		List<TeamStatusVO> arr = getSortedTeams();
		for(int i=0;i<arr.Count;i++){
			if(arr[i].id == team){
				return i+1 > 15;
			}
		}
		return false;
	}

	/// <summary>
	/// Promotion zone is the top three positions; an unknown team gives false.
	/// </summary>
	public static bool isInUpgrade(int team){
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		List<TeamStatusVO> arr = getSortedTeams();
		for(int i=0;i<arr.Count;i++){
			if(arr[i].id == team){
				return i+1 <= 3;
			}
		}
		return false;
	}


	


	public static int totalSkills{
		get{
			LeagueStatusVO vo = CookieForLeague.currentLeagueData;

			PlayerSkillVO skill = vo.skill;
			return skill.drop + skill.power + skill.leadership + skill.volly + skill.spin;
		}
	}

	/// <summary>
	/// Past leagues come from vo.histroy; while not retired, the running league is appended as a
	/// fresh snapshot so career totals include it.
	/// </summary>
	public static TotalLeagueRecordInfo getTotalRecordInfo(){
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		List<HistroyVO> arr = new List<HistroyVO>();
		vo.histroy.ForEach((HistroyVO p) => arr.Add(p));

		if(!vo.retired){
			HistroyVO histroy = MakeHistroyVOUtil.make(vo);
			arr.Add(histroy);
		}

		TotalLeagueRecordInfo info = new TotalLeagueRecordInfo();
		// leagueLevels and teamOrders get one entry per league in the same order, so index i in
		// both refers to the same league, which getIsLegend relies on.
		arr.ForEach(p=>{
			info.goals += p.playerGoals;
			info.assists += p.playerAssist;
			info.matchs += p.roundRecords.Count;
			if(p.isTopScorer){
				info.topScorerLevelList.Add(p.diffculty);
			}
			if(p.isChampion){
				info.championLevelList.Add(p.diffculty);
			}
			info.leagueLevels.Add(p.diffculty);
			info.teamOrders.Add(p.teamOrder);
		});
		return info;
	}
	
	/// <summary>
	/// Tests ranks from 6 downward and returns the first that holds. Example: best league level 3
	/// with no titles fails the &gt;4 and &gt;3 checks and gets 2, while a championship at level 3
	/// gives 3. Passing null builds the info from the current save.
	/// </summary>
	public static int getRank(TotalLeagueRecordInfo vo=null){

		if(vo==null){
			vo = getTotalRecordInfo();
		}
		if(getIsLegend(vo) && getTopScorerNumInLevel(vo,5) >= 1) return 6;
		if(getChampionNumInLevel(vo,5)>= 1 && getTopScorerNumInLevel(vo,5) >= 1)return 5;
		if(getChampionNumInLevel(vo,4)>= 1 || getTopScorerNumInLevel(vo,4) >= 1 || vo.bestLeagueLevel > 4)	return 4;
		if(getChampionNumInLevel(vo,3)>= 1 || getTopScorerNumInLevel(vo,3) >= 1 || vo.bestLeagueLevel > 3)	return 3;
		if(getChampionNumInLevel(vo,2)>= 1 || getTopScorerNumInLevel(vo,2) >= 1 || vo.bestLeagueLevel > 2)	return 2;
		if(getChampionNumInLevel(vo,1)>= 1 || getTopScorerNumInLevel(vo,1) >= 1 || vo.bestLeagueLevel > 1)	return 1;
		return 0;
	}

	/// <summary>
	/// Counts an unbroken run of leagues at level 5 or above that finished in the top three, and
	/// succeeds when the run reaches two while that league finished first. The loop stops before
	/// the last list entry: with levels [5,5,5] and orders [2,1,x] it succeeds at index 1, while a
	/// two-entry list is checked only at index 0.
	/// </summary>
	private static bool getIsLegend(TotalLeagueRecordInfo vo){
		LeagueStatusVO data = CookieForLeague.currentLeagueData;
		int continueNum = 0;
		for(int i = 0;i<vo.leagueLevels.Count-1 ;i++){
			if(vo.leagueLevels[i] >= 5 && vo.teamOrders[i] <= 3){
				continueNum ++;
			}else{
				continueNum = 0;
			}

			if(continueNum >= 2 && vo.teamOrders[i] == 1){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Counts championships won at exactly the given level.
	/// </summary>
	private static int getChampionNumInLevel(TotalLeagueRecordInfo vo,int level){
		return vo.championLevelList.FindAll((int p) => p==level).Count;
	}

	private static int getTopScorerNumInLevel(TotalLeagueRecordInfo vo,int level){
		return vo.topScorerLevelList.FindAll((int p) => p==level).Count;
	}
}

public class PlayerScoreVO{
	public string name;
	public int team;
	public int goals;
	public bool isPlayer; 
}
/// <summary>
/// Adds an assist count to the scorer row; name, team and isPlayer come from PlayerScoreVO.
/// </summary>
public class PlayerAssitVO:PlayerScoreVO{
	public int assits;
}

public class ScheduleVO{
	public int round;
	public int team1,team2;
	public int team1Goals,team2Goals;
	public bool isDone;
}

/// <summary>
/// Career totals; champions and topScorers are the lengths of the level lists, which hold one entry
/// per title.
/// </summary>
public class TotalLeagueRecordInfo{
	public int goals;
	public int assists;
	public int matchs;
	public List<int>leagueLevels = new List<int>();
	public List<int>championLevelList = new List<int>();
	public List<int>topScorerLevelList = new List<int>();
	public List<int>teamOrders = new List<int>();
	
	public int champions{get{return championLevelList.Count;}}
	public int topScorers{get{return topScorerLevelList.Count;}}
	/// <summary>
	/// Highest league level reached, starting from 1, so an empty list gives 1.
	/// </summary>
	public int bestLeagueLevel{
		get{
			int bestLevel = 1;
			leagueLevels.ForEach((int p)=>{
				if(p > bestLevel){
					bestLevel = p;
				}
			});
			return bestLevel;
		}
	}
}
