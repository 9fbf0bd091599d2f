/// <summary>
/// Four slide directions, the horizontal ones first, with values 0 to 3.
/// </summary>
public enum SlideDirection
{
	leftToRight = 0,
	rightToLeft,
	topToBottom,
	bottomToTop
}
