/*
 * Post-match highlights screen built from a replay list and a MatchResult. Start feeds the replays
 * to the main list and builds a hidden table of goals and assists per player, which showPlayerView
 * toggles. HighLightRender keeps this view alive while KickScene loads. For that reason the view
 * subscribes to sceneLoaded to show its canvas only in LeagueScene, and it unsubscribes in
 * OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class HighLightsView : MonoBehaviour
{
	public MatchResult result;
	public List<LeagueReplayData> replays = new List<LeagueReplayData>();

	public static HighLightsView create (List<LeagueReplayData> replays, MatchResult result)
	{
		GameObject asset = Resources.Load<GameObject> ("ui/league/HighLightsView");
		GameObject go = GameObject.Instantiate (asset);
		HighLightsView view = go.GetComponent<HighLightsView> ();
		view.replays = replays;
		view.result = result;
		return view;
	}
	void Start ()
	{
		transform.Find ("Panel/mask/list").GetComponent<SimpleVList> ().dataProvider = DataProviderUtil.getDataProvier (replays);

		// player info

		setPlayerInfo ();

		// sceneLoaded is a static event, so the matching removal in OnDestroy stops it from
		// calling a destroyed view.
		UnityEngine.SceneManagement.SceneManager.sceneLoaded += onSceneLoaded;

		GameObject sortView = transform.Find ("Panel/mask/list/top").gameObject;
		sortView.gameObject.SetActive (false);
	}

	/// <summary>
	/// Merges entries by name and team, so each player appears once per side however many goals or
	/// assists they have.
	/// </summary>
	private void setPlayerInfo ()
	{
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		List<PlayerGoalAndAssitData> players = new List<PlayerGoalAndAssitData> ();
		//1. match result 's team 1
		if (result.team1 == vo.myTeam) {
			//myteam
			if (result.playerGoals > 0 || result.assist > 0) {
				PlayerGoalAndAssitData pvo = new PlayerGoalAndAssitData ();
				players.Add (pvo);
				pvo.team = vo.myTeam;
				pvo.name = vo.myPlayerName;
				pvo.goals = result.playerGoals;
				pvo.assist = result.assist;
			}
		}
		// Each value is an index into the team's attackPlayers, and repeated indexes add to one
		// entry; e.g. [0, 0, 2] gives two goals for player 0 and one for player 2.
		result.team1GoalPlayers.ForEach ((p) => {
			string playerName = TeamsConfigProxy.instance.getTeamVOByID (result.team1).attackPlayers [p];
			PlayerGoalAndAssitData pvo = players.Find ((u) => {
				return u.name == playerName && u.team == result.team1;
			});
			if (pvo == null) {
				pvo = new PlayerGoalAndAssitData ();
				players.Add (pvo);
				pvo.team = result.team1;
				pvo.name = playerName;
			}
			pvo.goals ++;
		});

		result.team1AssitsPlayers.ForEach ((p) => {
			// Assists index middlePlayers instead, so an assist merges with a goal entry only when
			// both names match exactly.
			string playerName = TeamsConfigProxy.instance.getTeamVOByID (result.team1).middlePlayers [p];
			PlayerGoalAndAssitData pvo = players.Find ((u) => {
				return u.name == playerName && u.team == result.team1;
			});
			if (pvo == null) {
				pvo = new PlayerGoalAndAssitData ();
				players.Add (pvo);
				pvo.team = result.team1;
				pvo.name = playerName;
			}
			pvo.assist ++;
		});
		//2. match result 's team 2
		if (result.team2 == vo.myTeam) {
			//myteam
			if (result.playerGoals > 0 || result.assist > 0) {
				PlayerGoalAndAssitData pvo = new PlayerGoalAndAssitData ();
				players.Add (pvo);
				pvo.team = vo.myTeam;
				pvo.name = vo.myPlayerName;
				pvo.goals = result.playerGoals;
				pvo.assist = result.assist;
			}
		}
		result.team2GoalPlayers.ForEach ((p) => {
			string playerName = TeamsConfigProxy.instance.getTeamVOByID (result.team2).attackPlayers [p];
			PlayerGoalAndAssitData pvo = players.Find ((u) => {
				return u.name == playerName && u.team == result.team2;
			});
			if (pvo == null) {
				pvo = new PlayerGoalAndAssitData ();
				players.Add (pvo);
				pvo.team = result.team2;
				pvo.name = playerName;
			}
			pvo.goals ++;
		});

		result.team2AssitsPlayers.ForEach ((p) => {
			string playerName = TeamsConfigProxy.instance.getTeamVOByID (result.team2).middlePlayers [p];
			PlayerGoalAndAssitData pvo = players.Find ((u) => {
				return u.name == playerName && u.team == result.team2;
			});
			if (pvo == null) {
				pvo = new PlayerGoalAndAssitData ();
				players.Add (pvo);
				pvo.team = result.team2;
				pvo.name = playerName;
			}
			pvo.assist ++;
		});

		// Entries stay in insertion order, with team 1 before team 2.
		transform.Find ("Panel/mask/list/top").GetComponent<SimpleVList> ().dataProvider = DataProviderUtil.getDataProvier (players);
	}

	private void onSceneLoaded (UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode)
	{
		if (scene.name == "LeagueScene") {
			GetComponent<Canvas> ().enabled = true;
		} else {
			// Any other scene, including KickScene during a replay, hides the canvas.
			GetComponent<Canvas> ().enabled = false;
		}
	}

	public void close ()
	{
		SoundManager.playSound (SoundManager.instance.btnClickSound);
		// Closing is handed to the child UIZoomEffect rather than destroying the view here.
		GetComponentInChildren<UIZoomEffect> ().hide (true);
	}

	void OnDestroy ()
	{
		UnityEngine.SceneManagement.SceneManager.sceneLoaded -= onSceneLoaded;
	}

	public void showPlayerView ()
	{
		GameObject sortView = transform.Find ("Panel/mask/list/top").gameObject;
		sortView.SetActive (!sortView.activeSelf);
		SoundManager.playSound (SoundManager.instance.btnClick);
	}
}
