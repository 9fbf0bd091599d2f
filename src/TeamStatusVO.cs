using System.Collections.Generic;

/// <summary>A team's place in the current season's table.</summary>
public class TeamStatusVO
{
	public int id;
	public int win;
	public int draw;
	public int lose;
	public int goals;
	public int beGoals;
	public int playedRound;
	public List<SimpleRoundRecords> simpleRoundRecords = new List<SimpleRoundRecords>();
	/// <summary>Goals of each attacker, by TeamVO.attackPlayers index.</summary>
	public List<int> aiPlayerGoals = new List<int>();
	/// <summary>Assists of each midfielder, by TeamVO.middlePlayers index.</summary>
	public List<int> aiPlayerAssits = new List<int>();

	public int points
	{
		get { return win * 3 + draw; }
	}
}
