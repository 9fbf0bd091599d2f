using System.Collections.Generic;

/// <summary>The result of one match; team1 plays at home.</summary>
public class MatchResult
{
	public int team1;
	public int team2;
	public int team1Goals;
	public int team2Goals;
	/// <summary>Scorers by TeamVO.attackPlayers index; -1 when nobody is credited.</summary>
	public List<int> team1GoalPlayers;
	public List<int> team2GoalPlayers;
	/// <summary>Assisters by TeamVO.middlePlayers index; -1 when nobody is credited.</summary>
	public List<int> team1AssitsPlayers;
	public List<int> team2AssitsPlayers;
	public int playerGoals;
	public int playerMiss;
	public int freeKickGoal;
	public int freeKickMiss;
	public int keyGoal;
	public int assist;
	public int teamateGoals;
	public bool useGoalAttempt;
	public bool awardGoalAttempt;

	public MatchResult()
	{
		team1GoalPlayers = new List<int>();
		team2GoalPlayers = new List<int>();
		team1AssitsPlayers = new List<int>();
		team2AssitsPlayers = new List<int>();
	}

	public bool isWin(int team)
	{
		return team == team1 ? team1Goals > team2Goals : team2Goals > team1Goals;
	}

	public bool isLose(int team)
	{
		return team == team1 ? team1Goals < team2Goals : team2Goals < team1Goals;
	}

	public bool isDraw(int team)
	{
		return team1Goals == team2Goals;
	}
}
