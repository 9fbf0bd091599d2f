/// <summary>
/// Kinds of play a match event's shot comes from; NORMAL is the default.
/// </summary>
public enum PlayerActionEnum
{
	NORMAL = 0,
	PENALTY,
	FREEKICK,
	CORNOR
}
