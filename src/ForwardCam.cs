using UnityEngine;

public class ForwardCam : ACam
{
	public override void init()
	{
		throw new System.NotImplementedException();
	}

	public override void putBall(GameObject door, GameObject ball)
	{
		throw new System.NotImplementedException();
	}

	public void setInitPos(ForwardCamType type)
	{
		throw new System.NotImplementedException();
	}

	public void getBoundary()
	{
		throw new System.NotImplementedException();
	}
}
