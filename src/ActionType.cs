/// <summary>Compared as int with GameSession.lastAction.</summary>
public enum ActionType
{
	FreeKick = 1,
	Volley = 2,
	Dribble = 3
}
