/*
 * Drives the league logic from the keyboard in Update and prints the results to the Unity console.
 * Space simulates a whole season, S starts the next season, L loads the chosen save slot, N starts
 * a new league and G calls showSchedule, which is empty. The shared state is the league data held
 * by CookieForLeague: InitLeagueStatusCommand creates it, the simulate commands advance it, and
 * the show methods read it back for printing.
 */
using System.Collections.Generic;
using UnityEngine;

public class TestLeague : MonoBehaviour {

	/// <summary>
	/// Save slot used when creating a new league and when loading; editable in the inspector.
	/// </summary>
	public int saveSlotIndex = 2;


	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// Creates a fresh league, then for each round quick-simulates the player's own fixture and
	/// hands that result to SimulateLeftMatchsAndSaveCommand. The league data is read again on each
	/// pass, since the command before it may have changed it.
	/// </summary>
	private void simulateAllTeams(){
		new InitLeagueStatusCommand ().excute (saveSlotIndex, 1, "Kiro", 16, 1, 1);
		for (int i = 0; i < TeamsConfigProxy.instance.totalRounds; i++) {
			LeagueStatusVO vo = CookieForLeague.currentLeagueData;
			int myTeam = vo.myTeam;
			EncounterVO eo = EncounterUtil.getEncounterVO (myTeam, vo.round);
			MatchResult result =  
				QuickSimulateMatchUtil.getResult (eo.team1, eo.team2, 1);
			new SimulateLeftMatchsAndSaveCommand ().excute (result, vo.round);
		}

		// The "clean" column is goal difference: 40 scored and 25 conceded prints 15; matches is
		// win plus draw plus lose.
		List<TeamStatusVO> teams = StatisticsUtil.getSortedTeams ();
		foreach (TeamStatusVO vo in teams) {
			Debug.Log ("    " + TeamsConfigProxy.instance.getTeamVOByID (vo.id).nick + "  matchs: " + 
				(vo.win + vo.draw + vo.lose)+  "  win:"+vo.win+"  draw: "+vo.draw+"  lose: "+vo.lose +"  pts:"+vo.points + "  goal: " +vo.goals
				+"  beGoal: "+vo.beGoals+"  clean: "+ (vo.goals-vo.beGoals) );
		}
	}
	/// <summary>
	/// Needs a MatchSimulator on the same GameObject.
	/// </summary>
	private void simulateMyMatch(){
		initLeague ();
		gameObject.GetComponent<MatchSimulator> ().startMatch (1, 3, 1, 3, 0);
	}
	/// <summary>
	/// Overwrites the slot with a new league, then prints the table, the top scorers and the
	/// history.
	/// </summary>
	private void initLeague(){
		new InitLeagueStatusCommand ().excute (saveSlotIndex, 1, "Kiro", 16, 1, 1);
		showRoundStatus ();
		showPlayersStatus ();
		showHistroy (); 
	}
	/// <summary>
	/// Reads the league by current_league_name and simulates one round only.
	/// </summary>
	public void simuteNextRound(){
		LeagueStatusVO vo = CookieForLeague.getLeagueData (CookieForLeague.current_league_name);
		int myTeam = vo.myTeam;
		EncounterVO eo = EncounterUtil.getEncounterVO (myTeam, vo.round);
		MatchResult result =  
			QuickSimulateMatchUtil.getResult (eo.team1, eo.team2, 1);
		new SimulateLeftMatchsAndSaveCommand ().excute (result, vo.round);
	}

	private void loadGame(){
		// The current league name must be set from the slot before any read; an empty slot logs a
		// warning and stops there.
		CookieForLeague.current_league_name = CookieForLeague.getNameBySlotIndex (saveSlotIndex);
		LeagueStatusVO vo = CookieForLeague.getLeagueData (CookieForLeague.current_league_name);
		if (vo == null) {
			Debug.LogWarning ("NO DATA IN " + saveSlotIndex);
			return;
		}
		Debug.Log ("load game   season: " + vo.season + "  round: " + vo.round+ "  in slot: "+vo.saveSlotID);
		showRoundStatus ();
		showPlayersStatus ();
		showHistroy (); 
	}

	//球队status
	private void showRoundStatus(){
		LeagueStatusVO vo = CookieForLeague.getLeagueData (CookieForLeague.current_league_name);
		List<TeamStatusVO> teams = StatisticsUtil.getSortedTeams ();

		// The header prints vo.round minus one: a stored round of 5 prints round4.
		Debug.Log("*************************round"+ (vo.round-1) +"******************************");
		foreach(TeamStatusVO svo in teams){
			Debug.Log("team: "+svo.id+"  points: "+svo.points+"  goal: "+svo.goals+"  beGoal: "+svo.beGoals+"          W-D-L "
				+ svo.win+"_"+svo.draw+"_"+svo.lose);
		} 
	}
	private void showPlayersStatus(){
		LeagueStatusVO vo = CookieForLeague.getLeagueData (CookieForLeague.current_league_name);
		List<PlayerScoreVO> topPlayers = StatisticsUtil.getTopScores (true);
		Debug.Log("---------------------------------top scores---------------------------"); 
		foreach(PlayerScoreVO p in topPlayers){
			Debug.Log("team: "+p.team+"  name: "+p.name+"  goal: "+p.goals);
		}
		Debug.Log("######################################################################################################################");
	}
	private void showResult(MatchResult result){
		Debug.Log (result.team1 + " vs " + result.team2 + "------------" +
			result.team1Goals + " : " + result.team2Goals+ "         playerGoals: " + result.playerGoals);
	}
	private void showHistroy(){
		LeagueStatusVO vo = CookieForLeague.getLeagueData (CookieForLeague.current_league_name);
		List<HistroyVO> histroys = vo.histroy;
		Debug.Log("---------------------------------histroy---------------------------");
		foreach(HistroyVO svo in histroys){
			Debug.Log ("season: " + svo.season + "  team: " + svo.team+ "  name: "+svo.playerName+"  goal: "+svo.playerGoals+"  teamOrder: "+svo.teamOrder);
		}
		Debug.Log("######################################################################################################################");
	}
	private void showNews(){
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		// Prints the news text, or a warning when it is null or empty.
		string news = NewsLangConfig.instance.getEnableNews (vo);
		if (!string.IsNullOrEmpty (news)) {
			Debug.Log (news);
		} else {
			Debug.LogWarning ("NO NEWS ");
		}
	}

	private void showSchedule(){

	}

	// Update is called once per frame
	void Update () {
		// Space returns early, so any other key pressed in the same frame is ignored.
		if (Input.GetKeyDown (KeyCode.Space)) {
			simulateAllTeams ();
			return;
		}
		if (Input.GetKeyDown (KeyCode.S)) {
			// Starts the next season without printing anything.
			new InitNextSeasonCommand ().excute (1, 1);
		}

		if (Input.GetKeyDown (KeyCode.L)) {
			loadGame ();
		}

		if (Input.GetKeyDown (KeyCode.N)) {
			initLeague ();
		}

		if (Input.GetKeyDown (KeyCode.G)) {
			showSchedule ();
		}


	}
}
