using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The minute-by-minute events of one simulated match; it sits beside its MatchSimulator. Each
/// half has its kick-off, attacks of both teams at minutes of their own, some of my team's attacks
/// as the player's own chances, and its end a few minutes after the 45th. An event, once made, is
/// the same object every time its minute is asked for.
/// </summary>
public class MatchEventManager : MonoBehaviour
{
	private const int halfMinutes = 45;
	private List<Dictionary<int, MatchEventVO>> _halves = new List<Dictionary<int, MatchEventVO>>();
	private List<MatchEventVO> _ends = new List<MatchEventVO>();
	private int _myTeam;
	private int _team1;
	private int _team2;

	/// <summary>
	/// The stronger side has more of the ball: the teams' powers set how often each attacks, the
	/// opponents' midfield grows with the league's class, and the midfield buff (the press
	/// conference's balanced answer) gives my team one more attack each half. One or two of my
	/// attacks each half are the player's chances.
	/// </summary>
	public void initEvents(int myTeam, int enemeyTeam, int team1, int team2, int buff)
	{
		_myTeam = myTeam;
		_team1 = team1;
		_team2 = team2;
		int difficulty = GetComponent<MatchSimulator>().difficulty;
		float power = DifficultyUtil.getTeamPowerCompareRatio(myTeam, enemeyTeam) / DifficultyUtil.getMiddleRatio(difficulty);
		int myAttacks = Mathf.Clamp(Mathf.RoundToInt(4 * power), 2, 7);
		if (buff == ConferenceBuffEnum.MIDDLE)
		{
			myAttacks++;
		}
		int enemeyAttacks = Mathf.Clamp(Mathf.RoundToInt(4 / power), 2, 7);
		_halves.Clear();
		_ends.Clear();
		for (int half = 0; half < 2; half++)
		{
			bool firstHalf = half == 0;
			Dictionary<int, MatchEventVO> events = new Dictionary<int, MatchEventVO>();
			_halves.Add(events);
			MatchEventVO start = newEvent(1, firstHalf, myTeam);
			start.isStartEvent = true;
			events[1] = start;
			MatchEventVO end = newEvent(halfMinutes + Random.Range(1, 5), firstHalf, myTeam);
			end.isEndEvent = true;
			events[end.time] = end;
			_ends.Add(end);
			int playerChances = Random.Range(1, 3);
			for (int i = 0; i < myAttacks + enemeyAttacks; i++)
			{
				MatchEventVO vo = newEvent(freeMinute(events, 2), firstHalf, i < myAttacks ? myTeam : enemeyTeam);
				vo.playerTrigger = i < playerChances;
				events[vo.time] = vo;
			}
		}
	}

	private MatchEventVO newEvent(int minute, bool firstHalf, int attackTeam)
	{
		MatchEventVO vo = new MatchEventVO();
		vo.time = minute;
		vo.isFirstHalf = firstHalf;
		vo.homeTeam = _team1;
		vo.awayTeam = _team2;
		vo.attackTeam = attackTeam;
		vo.shootPlayerDex = Random.Range(0, TeamsConfigProxy.instance.getTeamVOByID(attackTeam).attackPlayers.Count);
		// One open-play attack in ten comes from a corner.
		if (vo.action == PlayerActionEnum.NORMAL && Random.Range(0f, 1f) < 0.1f)
		{
			vo.action = PlayerActionEnum.CORNOR;
		}
		return vo;
	}

	/// <summary>A random minute between from and 44 with no event yet.</summary>
	private int freeMinute(Dictionary<int, MatchEventVO> events, int from)
	{
		int minute;
		do
		{
			minute = Random.Range(from, halfMinutes);
		}
		while (events.ContainsKey(minute));
		return minute;
	}

	private Dictionary<int, MatchEventVO> half(bool firstHalf)
	{
		return _halves[firstHalf ? 0 : 1];
	}

	public MatchEventVO getMatchEventByTime(int minute, bool firstHalf)
	{
		MatchEventVO vo;
		half(firstHalf).TryGetValue(minute, out vo);
		return vo;
	}

	public MatchEventVO getEndEvent(int minute, bool firstHalf)
	{
		return _ends[firstHalf ? 0 : 1];
	}

	/// <summary>A chance of the player's own, at a minute that has no event.</summary>
	public void addPlayerChance(int minute, bool firstHalf)
	{
		MatchEventVO vo = newEvent(minute, firstHalf, _myTeam);
		vo.playerTrigger = true;
		half(firstHalf)[minute] = vo;
	}

	/// <summary>
	/// The goal attempt is the player's chance at the first free minute from the given one; when the
	/// half has none left before its end, the end waits a minute.
	/// </summary>
	public void addGoalAttempEvent(int minute, bool firstHalf)
	{
		Dictionary<int, MatchEventVO> events = half(firstHalf);
		MatchEventVO end = getEndEvent(minute, firstHalf);
		while (events.ContainsKey(minute) && minute < end.time)
		{
			minute++;
		}
		if (minute >= end.time)
		{
			events.Remove(end.time);
			minute = end.time;
			end.time++;
			events[end.time] = end;
		}
		MatchEventVO vo = newEvent(minute, firstHalf, _myTeam);
		vo.playerTrigger = true;
		vo.isGoalAttempt = true;
		events[minute] = vo;
	}

	/// <summary>The player's chances in the whole match, the added ones included.</summary>
	public int getPlayerChanceNum()
	{
		int chances = 0;
		foreach (Dictionary<int, MatchEventVO> events in _halves)
		{
			foreach (MatchEventVO vo in events.Values)
			{
				if (vo.playerTrigger)
				{
					chances++;
				}
			}
		}
		return chances;
	}
}
