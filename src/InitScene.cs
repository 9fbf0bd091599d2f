using UnityEngine;

/// <summary>Sets up the kick scene: level data, camera, ball, keeper and players.</summary>
public class InitScene : MonoBehaviour
{
	public static InitScene instance;

	public ACam forwardCam;
	public ACam leftSideCam;
	public ACam rightSideCam;
	public ACam leftCornorCam;
	public ACam rightCornorCam;
	public GameObject door;
	public GameObject ball;
	public GameObject[] grounds;
	public PutPlayer putPlayer;

	public ACam enableCam { get; set; }

	/// <summary>
	/// Runs before every Start of the scene, so the ball, the keeper and the players stand in place
	/// when the game-over check and the AI first look at them. A replay only takes its ground: the
	/// replay rebuilds the rest and looks through its own cameras.
	/// </summary>
	void Awake()
	{
		instance = this;
		if (GameSession.isReplay)
		{
			showCam(null);
			showGround(ReplayManager.data.groundID);
			return;
		}
		LevelData data = LevelManager.instance.getDataByLevel(GameSession.level);
		enableCam = getCam(data.camType);
		showCam(enableCam);
		showGround(data.groundID);
		enableCam.init();
		enableCam.putBall(door, ball);
		putKeeper(data);
		putPlayer.put();
	}

	private ACam getCam(CamType type)
	{
		switch (type)
		{
			case CamType.LEFT_SIDE:
				return leftSideCam;
			case CamType.RIGHT_SIDE:
				return rightSideCam;
			case CamType.LEFT_CORNOR:
				return leftCornorCam;
			case CamType.RIGHT_CORNOR:
				return rightCornorCam;
			default:
				return forwardCam;
		}
	}

	/// <summary>Only the chosen camera, its light and its follow are on; the others would read the session every frame.</summary>
	private void showCam(ACam cam)
	{
		foreach (ACam c in new ACam[] { forwardCam, leftSideCam, rightSideCam, leftCornorCam, rightCornorCam })
		{
			c.GetComponent<Camera>().enabled = c == cam;
			c.light.enabled = c == cam;
			c.enabled = c == cam;
		}
	}

	private void showGround(int groundID)
	{
		for (int i = 0; i < grounds.Length; i++)
		{
			grounds[i].SetActive(i == groundID - 1);
		}
	}

	/// <summary>
	/// The keeper (a root of the scene of his own, found by his tag) stands keeperDis in front of the
	/// goal toward the ball, facing it; a penalty keeper keeps to his line.
	/// </summary>
	private void putKeeper(LevelData data)
	{
		GameObject keeper = GameObject.FindGameObjectWithTag("keeper");
		keeper.SetActive(data.haveKeeper);
		if (!data.haveKeeper)
		{
			return;
		}
		Vector3 toBall = ball.transform.position - door.transform.position;
		toBall.y = 0;
		keeper.transform.position = door.transform.position + toBall.normalized * data.keeperDis;
		keeper.transform.rotation = Quaternion.LookRotation(toBall);
		if (data.isPenalty)
		{
			keeper.AddComponent<KeeperPenaltyAI>();
		}
		else
		{
			keeper.AddComponent<KeeperAI>();
		}
	}
}
