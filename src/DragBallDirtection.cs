using UnityEngine;

/// <summary>Turns a drag from the ball into the shot's direction and power.</summary>
public class DragBallDirtection : MonoBehaviour
{
	public GameObject ball;
	public float maxDragDis = 14;
	public bool isDragingBall;
	public bool isRealDrag = true;
}
