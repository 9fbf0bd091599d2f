/// <summary>
/// Two arrival modes with fixed values 0 and 1.
/// </summary>
public enum ArriveMoveEnum {
	PRE_DECELERATE = 0,
	IMMDIATELY_STOP = 1,
}
