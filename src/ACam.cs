using UnityEngine;

/// <summary>Base of the kick-scene cameras: the visible part of the pitch and where level ratios lie on it.</summary>
public abstract class ACam : ABaseCam
{
	public GameObject door;
	public GameObject ball;

	protected float _minX;
	protected float _maxX;
	protected float _minZ;
	protected float _maxZ;

	public float minZ
	{
		get { return _minZ; }
	}

	protected LevelData levelData
	{
		get { return LevelManager.instance.getDataByLevel(GameSession.level); }
	}

	public virtual bool isCornorCam
	{
		get { return false; }
	}

	public virtual void init()
	{
		throw new System.NotImplementedException();
	}

	public virtual void putBall(GameObject door, GameObject ball)
	{
		throw new System.NotImplementedException();
	}

	public virtual float getMinX(float z)
	{
		return _minX;
	}

	public virtual float getMaxX(float z)
	{
		return _maxX;
	}

	public Vector3 ratioToPos(Vector3 ratio)
	{
		throw new System.NotImplementedException();
	}

	protected Vector3 getWorldPosByViewPort(Camera cam, Vector3 viewport)
	{
		throw new System.NotImplementedException();
	}
}
