/// <summary>
/// LEFT and RIGHT shift ForwardCam sideways; MIDDLE keeps it at the goal's centre.
/// </summary>
public enum ForwardCamType
{
	LEFT = 0,
	MIDDLE,
	RIGHT
}
