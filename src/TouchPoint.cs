/// <summary>Height on the body where a BallTrigger meets the ball, lowest first; TOP is the head.</summary>
public enum TouchPoint
{
	LOW = 0,
	MIDDLE,
	HIGH,
	TOP
}
