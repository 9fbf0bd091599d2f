/*
 * Turns simulator match events into rows of a scrolling commentary list. Each handler picks a
 * MatchLangConfProxy text index from the event type, then from the action or outcome, and passes
 * the text to addRender. The shooter shown is the user's own player name when the user's team
 * attacks on a player-triggered event. Otherwise it is attackPlayers[shootPlayerDex] of the
 * attacking team, so that index must be in range there.
 */
using UnityEngine;
using UnityEngine.UI;

public class RefreshMatchViewManager : MonoBehaviour
{
	private MatchSimulator _simulator;
	public SimpleVList listView;

	void Start()
	{
		// The simulator on the same GameObject supplies myTeam for every handler.
		_simulator = GetComponent<MatchSimulator>();
	}

	private bool getIsPlayerTrigger(MatchEventVO vo){
		// The local is always true, so this reduces to the user's team attacking with
		// playerTrigger set.
		bool showTriggerPlayer = true;
		return vo.attackTeam == _simulator.myTeam && vo.playerTrigger == showTriggerPlayer;
	}

	public void handleAttackEvent(MatchEventVO vo)
	{
		LeagueStatusVO csVO = CookieForLeague.currentLeagueData;
		TeamVO teamVO = TeamsConfigProxy.instance.getTeamVOByID(vo.attackTeam);

		string shootPlayerName = (vo.attackTeam == _simulator.myTeam && vo.playerTrigger) ? csVO.myPlayerName : teamVO.attackPlayers[vo.shootPlayerDex];
		string desc = MatchLangConfProxy.instance.getLang(0, getIsPlayerTrigger(vo), vo.attackTeam, vo.defenceTeam, shootPlayerName);

		addRender(vo, desc);
	}

	public void handlePreShootEvent(MatchEventVO vo)
	{
		LeagueStatusVO csVO = CookieForLeague.currentLeagueData;
		TeamVO teamVO = TeamsConfigProxy.instance.getTeamVOByID(vo.attackTeam);
		string shootPlayerName = (vo.attackTeam == _simulator.myTeam && vo.playerTrigger) ? csVO.myPlayerName : teamVO.attackPlayers[vo.shootPlayerDex];
		string desc = MatchLangConfProxy.instance.getLang(1, getIsPlayerTrigger(vo), vo.attackTeam, vo.defenceTeam, shootPlayerName);
		// A penalty, free kick or corner replaces the generic pre-shot text.
		if (vo.action == PlayerActionEnum.PENALTY)
		{
			desc = MatchLangConfProxy.instance.getLang(9, getIsPlayerTrigger(vo), vo.attackTeam, vo.defenceTeam, shootPlayerName);
		}
		else if (vo.action == PlayerActionEnum.FREEKICK)
		{
			desc = MatchLangConfProxy.instance.getLang(10, getIsPlayerTrigger(vo), vo.attackTeam, vo.defenceTeam, shootPlayerName);
		}
		else if (vo.action == PlayerActionEnum.CORNOR)
		{
			desc = MatchLangConfProxy.instance.getLang(17, getIsPlayerTrigger(vo), vo.attackTeam, vo.defenceTeam, shootPlayerName);
		}

		addRender(vo, desc, false, false, false, true);
	}

	public void handleShootEvent(MatchEventVO vo)
	{
		LeagueStatusVO csVO = CookieForLeague.currentLeagueData;
		TeamVO teamVO = TeamsConfigProxy.instance.getTeamVOByID(vo.attackTeam);
		string shootPlayerName = (vo.attackTeam == _simulator.myTeam && vo.playerTrigger) ? csVO.myPlayerName : teamVO.attackPlayers[vo.shootPlayerDex];
		string desc = MatchLangConfProxy.instance.getLang(2, getIsPlayerTrigger(vo), vo.attackTeam, vo.defenceTeam, shootPlayerName);
		if (vo.action == PlayerActionEnum.PENALTY)
		{
			desc = MatchLangConfProxy.instance.getLang(5, getIsPlayerTrigger(vo), vo.attackTeam, vo.defenceTeam, shootPlayerName);
		}
		addRender(vo, desc, false, false, true);
	}

	public void handleGoalEvent(MatchEventVO vo)
	{
		// Non-goal events add no row here.
		if (vo.isGoal)
		{
			string desc = MatchLangConfProxy.instance.getLang(16, getIsPlayerTrigger(vo), vo.attackTeam, vo.defenceTeam, string.Empty);
			if (vo.action == PlayerActionEnum.PENALTY)
			{
				desc = MatchLangConfProxy.instance.getLang(6, getIsPlayerTrigger(vo), vo.attackTeam, vo.defenceTeam, string.Empty);
			}
			addRender(vo, desc, true);
		}
	}

	public void handleShootResultEvent(MatchEventVO vo)
	{
		LeagueStatusVO csVO = CookieForLeague.currentLeagueData;
		TeamVO teamVO = TeamsConfigProxy.instance.getTeamVOByID(vo.attackTeam);
		string shootPlayerName = (vo.attackTeam == _simulator.myTeam && vo.playerTrigger) ? csVO.myPlayerName : teamVO.attackPlayers[vo.shootPlayerDex];
		string desc = string.Empty;
		if (vo.isGoal)
		{
			desc = MatchLangConfProxy.instance.getLang(3, getIsPlayerTrigger(vo), vo.attackTeam, vo.defenceTeam, shootPlayerName);
		}
		else
		{
			desc = MatchLangConfProxy.instance.getLang(4, getIsPlayerTrigger(vo), vo.attackTeam, vo.defenceTeam, shootPlayerName);
			// The penalty check comes last, so a missed penalty uses the penalty text even for the
			// user's own player.
			if (vo.attackTeam == _simulator.myTeam && vo.playerTrigger)
			{
				desc = MatchLangConfProxy.instance.getLang(11, getIsPlayerTrigger(vo), vo.attackTeam, vo.defenceTeam, shootPlayerName);
			}
			if (vo.action == PlayerActionEnum.PENALTY)
			{
				desc = MatchLangConfProxy.instance.getLang(7, getIsPlayerTrigger(vo), vo.attackTeam, vo.defenceTeam, shootPlayerName);
			}
		}
		// A row is flagged as a miss exactly when it is not a goal.
		addRender(vo, desc, false, !vo.isGoal);
	}

	public void handleMatchStartEvent(MatchEventVO vo)
	{
		// Start and end texts name the home and away teams, not attacker and defender.
		int langIndex = vo.isFirstHalf ? 12 : 13;
		string desc = MatchLangConfProxy.instance.getLang(langIndex, getIsPlayerTrigger(vo), vo.homeTeam, vo.awayTeam, string.Empty);
		addRender(vo, desc);
	}

	public void hanldeFirstHalfEndEvent(MatchEventVO vo)
	{
		string desc = MatchLangConfProxy.instance.getLang(14, getIsPlayerTrigger(vo), vo.homeTeam, vo.awayTeam, string.Empty);
		addRender(vo, desc);
	}

	public void hanldeSecondHalfEndEvent(MatchEventVO vo)
	{
		string desc = MatchLangConfProxy.instance.getLang(15, getIsPlayerTrigger(vo), vo.homeTeam, vo.awayTeam, string.Empty);
		addRender(vo, desc);
	}

	/// <summary>
	/// Each call adds one row under the list and restarts the scroll to the bottom, so the newest
	/// event stays visible.
	/// </summary>
	private void addRender(MatchEventVO vo, string desc, bool isGoalEvent = false, bool isMissEvent = false, bool isShootEvent = false, bool isPreshotEvent = false){
		GameObject prefab = listView.renderPrefab;
		GameObject render = GameObject.Instantiate(prefab);
		render.transform.SetParent(listView.transform, false);
		render.GetComponent<MatchEventRender>().setData(vo, desc, isGoalEvent, isMissEvent, isShootEvent, isPreshotEvent);
		GetComponentInChildren<ScrollListToBottom>().scroll();
	}
}
