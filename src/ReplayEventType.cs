/// <summary>Event types of a replay; int constants, as they are used as case labels and saved in replay files.</summary>
public static class ReplayEventType
{
	public const int GET_BALL = 0;
	public const int SHOOT_ME = 1;
	public const int GOAL = 2;
	public const int LOSE = 3;
	public const int SOUND = 4;
	public const int ballSound = SOUND;
}
