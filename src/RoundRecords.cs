/// <summary>One match of the player's team, with the player's own part in it.</summary>
public class RoundRecords
{
	public int playerGoals;
	public int playerMiss;
	public int freeKickGoal;
	public int freeKickMiss;
	public int keyGoals;
	public int assist;
	public int myTeam;
	public int opponentTeam;
	public int round;
	public int points;
	public int myTeamGoals;
	public int opponentGoals;
	public bool isHome;
}
