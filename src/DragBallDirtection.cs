using UnityEngine;

/// <summary>
/// Turns a drag on the pitch into the shot's direction and power: the direction from the ball to
/// the finger, the power by how far it is (maxDragDis is full power). On release the close-up ball
/// (touchBallPanel) comes up for the contact point. On a tutorial level a finger shows the drag
/// until the player first touches the pitch.
/// </summary>
public class DragBallDirtection : MonoBehaviour
{
	public GameObject ball;
	public float maxDragDis = 14;
	public bool isDragingBall;
	public bool isRealDrag = true;
	public GameObject touchBallPanel;
	public TutoFinger finger;

	private GameObject _panel;
	private bool _touched;
	private float _tutoTime;
	private Plane _ground = new Plane(Vector3.up, Vector3.zero);

	void Start()
	{
		if (finger != null)
		{
			finger.gameObject.SetActive(false);
		}
	}

	/// <summary>Aiming waits for the ball to be ready at a player's feet and for the close-up of the last aim to go.</summary>
	private bool canAim
	{
		get
		{
			GameSession s = GameSession.instance;
			return !s.shooted && !s.touchedBigBall && s.isFirstBallReady && s.HoldingBallTeamMate != null && !s.isEnd
				&& Time.timeScale == 1 && _panel == null;
		}
	}

	void Update()
	{
		// A closed replay's scene has no session of its own until the next scene loads.
		if (GameSession.isReplay || GameSession.instance == null)
		{
			return;
		}
		if (!canAim)
		{
			isDragingBall = false;
			showFinger(false);
			return;
		}
		if (Input.GetMouseButtonDown(0))
		{
			_touched = true;
			isRealDrag = true;
			isDragingBall = true;
			showFinger(false);
		}
		if (isDragingBall && isRealDrag)
		{
			aim(Input.mousePosition);
			if (!Input.GetMouseButton(0))
			{
				isDragingBall = false;
				onAimed();
			}
		}
		else if (!_touched && LevelManager.instance.getDataByLevel(GameSession.level).tuto > 0)
		{
			playTuto();
		}
	}

	private void aim(Vector3 screenPos)
	{
		Ray ray = InitScene.instance.enableCam.GetComponent<Camera>().ScreenPointToRay(screenPos);
		float enter;
		if (!_ground.Raycast(ray, out enter))
		{
			return;
		}
		Vector3 dir = ray.GetPoint(enter) - ball.transform.position;
		dir.y = 0;
		if (dir.sqrMagnitude < 0.0001f)
		{
			return;
		}
		GameSession.instance.shootDir = dir.normalized;
		GameSession.instance.powerPercent = Mathf.Clamp01(dir.magnitude / maxDragDis);
	}

	/// <summary>The offside line is taken now, as the ball is about to be played.</summary>
	private void onAimed()
	{
		if (GameSession.instance.powerPercent <= 0)
		{
			return;
		}
		GameSession.instance.powerAndDirSelected = true;
		new CheckOffsideCommand().excute();
		_panel = Instantiate(touchBallPanel);
	}

	/// <summary>A two-second loop: the finger presses at the ball, drags toward the goal, and lifts.</summary>
	private void playTuto()
	{
		_tutoTime += Time.deltaTime;
		float t = _tutoTime % 2f;
		isRealDrag = false;
		isDragingBall = t < 1.5f;
		Vector3 dir = GameConfig.doorPos - ball.transform.position;
		dir.y = 0;
		GameSession.instance.shootDir = dir.normalized;
		GameSession.instance.powerPercent = Mathf.Clamp01(t / 1.5f) * 0.75f;
		if (finger != null)
		{
			showFinger(true);
			finger.transform.position = ball.transform.position + GameSession.instance.shootDir * GameSession.instance.powerPercent * maxDragDis;
			finger.playAni(isDragingBall ? 1 : 2);
		}
	}

	private void showFinger(bool value)
	{
		if (finger != null && finger.gameObject.activeSelf != value)
		{
			finger.gameObject.SetActive(value);
		}
	}
}
