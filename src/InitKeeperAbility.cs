/// <summary>Sets the keeper's reactions from the league difficulty.</summary>
public class InitKeeperAbility
{
	public void init(KeeperAI keeper)
	{
		// Outside league games the keeper keeps his own values.
		if (GameSession.mode != GameMode.LEAGUE)
		{
			return;
		}
		int d = CookieForLeague.currentLeagueData.difficulty;
		// reactDelay and maxMoveSpd are scaled from their current values, so a second call
		// compounds them, while reactDis is replaced outright.
		keeper.reactDelay *= DifficultyUtil.getKeeperReactRatio(d);
		keeper.reactDis = DifficultyUtil.getKeeperReactDis(d);
		keeper.maxMoveSpd *= DifficultyUtil.getKeeperMoveSpdRatio(d);
	}
}
