using UnityEngine;

/// <summary>The camera behind the ball looking at the goal; it stands left of, in front of or right of the goal.</summary>
public class ForwardCam : ACam
{
	/// <summary>How far LEFT and RIGHT move the camera off the goal's centre.</summary>
	public float sideOffset = 3;

	private Camera _cam;

	public override void init()
	{
		_cam = GetComponent<Camera>();
		setInitPos(levelData.forwardCamType);
		getBoundary();
	}

	public override void putBall(GameObject door, GameObject ball)
	{
		// Lifted by half the ball's height so it rests on the ground.
		ball.transform.position = ratioToPos(levelData.ballPos) + Vector3.up * ball.GetComponent<MeshRenderer>().bounds.size.y * 0.5f;
		GameSession.instance.realBallPos = ball.transform.position;
	}

	public void setInitPos(ForwardCamType type)
	{
		Vector3 pos = transform.position;
		pos.x = door.transform.position.x;
		if (type == ForwardCamType.LEFT)
		{
			pos.x -= sideOffset;
		}
		else if (type == ForwardCamType.RIGHT)
		{
			pos.x += sideOffset;
		}
		transform.position = pos;
	}

	/// <summary>The view's bottom edge on the ground gives the near edge and the sides; the far edge is the goal line.</summary>
	public void getBoundary()
	{
		Vector3 left = getWorldPosByViewPort(_cam, new Vector3(0, 0, 0));
		Vector3 right = getWorldPosByViewPort(_cam, new Vector3(1, 0, 0));
		_minX = left.x;
		_maxX = right.x;
		_minZ = left.z;
		_maxZ = door.transform.position.z;
	}
}
