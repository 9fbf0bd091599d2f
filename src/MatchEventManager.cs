using UnityEngine;

/// <summary>The minute-by-minute events of one simulated match; it sits beside its MatchSimulator.</summary>
public class MatchEventManager : MonoBehaviour
{
	public void initEvents(int myTeam, int enemeyTeam, int team1, int team2, int buff)
	{
		throw new System.NotImplementedException();
	}

	public MatchEventVO getMatchEventByTime(int minute, bool firstHalf)
	{
		throw new System.NotImplementedException();
	}

	public MatchEventVO getEndEvent(int minute, bool firstHalf)
	{
		throw new System.NotImplementedException();
	}

	public void addPlayerChance(int minute, bool firstHalf)
	{
		throw new System.NotImplementedException();
	}

	public void addGoalAttempEvent(int minute, bool firstHalf)
	{
		throw new System.NotImplementedException();
	}

	public int getPlayerChanceNum()
	{
		throw new System.NotImplementedException();
	}
}
