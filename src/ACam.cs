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

	/// <summary>Works out the part of the pitch the camera sees.</summary>
	public abstract void init();

	/// <summary>Puts the ball where the level wants it and records that spot in the session.</summary>
	public abstract void putBall(GameObject door, GameObject ball);

	public virtual float getMinX(float z)
	{
		return _minX;
	}

	public virtual float getMaxX(float z)
	{
		return _maxX;
	}

	/// <summary>
	/// A level ratio on the ground: z 0 is the goal line and 1 the near edge of the view; x -1 and 1
	/// are the view's sides at that depth.
	/// </summary>
	public Vector3 ratioToPos(Vector3 ratio)
	{
		float z = Mathf.Lerp(_maxZ, _minZ, ratio.z);
		float x = Mathf.Lerp(getMinX(z), getMaxX(z), (ratio.x + 1) / 2f);
		return new Vector3(x, 0, z);
	}

	/// <summary>Where a viewport point of the camera meets the ground.</summary>
	protected Vector3 getWorldPosByViewPort(Camera cam, Vector3 viewport)
	{
		Ray ray = cam.ViewportPointToRay(viewport);
		Plane plane = new Plane(Vector3.up, Vector3.zero);
		float enter;
		plane.Raycast(ray, out enter);
		return ray.GetPoint(enter);
	}
}
