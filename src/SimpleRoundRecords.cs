/// <summary>
/// One match's score from one team's side, kept in TeamStatusVO.simpleRoundRecords.
/// </summary>
public class SimpleRoundRecords
{
	public int myTeam;
	public int opponentTeam;
	public int myTeamGoals;
	public int opponentGoals;
	public bool isHome;
}
