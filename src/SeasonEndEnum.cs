/// <summary>
/// Kinds of season end; TEAM is a second name for CHAMPION, value 0.
/// </summary>
public enum SeasonEndEnum
{
	CHAMPION = 0,
	TEAM = CHAMPION,
	PLAYER
}
