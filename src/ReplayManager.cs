/*
 * Records a kick and plays it back. While recording, each LateUpdate stores one snapshot of the
 * ball, keeper, teammates and enemies into the static ReplayData. Flagged moments are stored as
 * events keyed by frame index. Because the data is static, it survives a reload of KickScene with
 * GameSession.isReplay set. startReplay then rebuilds the scene from frame 0 with copies stripped
 * of physics and AI, and poses them frame by frame.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class ReplayManager : MonoBehaviour {
	public delegate void onFirstFrameDelegate();

	public onFirstFrameDelegate onFirstFrame;

	/// <summary>
	/// Caps a recording at 900 snapshots. One is taken per rendered frame while recording is
	/// active, so the time covered depends on frame rate.
	/// </summary>
	private const int maxFrames = 30 * 30;

	public GameObject playerPrefab;

	private Transform ball;

	private Transform keeperForReplay;
	private Transform ballForReplay;
	private SimpleAni keeperAni;
	private Transform keeper;

	private GameObject ballTail;

	private List<Transform> friends = new List<Transform>();
	private List<Transform> enemeys = new List<Transform>();

	private List<SimpleAni> friendsAni = new List<SimpleAni>();
	private List<SimpleAni> enemeysAni = new List<SimpleAni>();

	private List<Transform> enemeysForReplay;

	[HideInInspector]
	public List<Transform> friendsForReplay;

	private int friendsNum;
	private int enemeysNum;
	private bool _recording;
	private bool resultRecorded;
	private float _endStartTime;

	private bool _replaying;
	private int _currentFrame;
	public bool paused;
	public bool isDraging;
	private int _isLastFrameDelay;
	public bool isRecording;

	public static ReplayData data;

	public static ReplayManager instance;

	private void Awake() {
		// The keeper's active state is set before any Start runs, so the later tag lookup in
		// rebuildScene can find it. That lookup finds only active objects.
		if (GameSession.isReplay) {
			GameObject keeper = GameObject.FindGameObjectWithTag ("keeper");
			if (keeper != null) {
				keeper.SetActive (data.haveKeepr);
			}
		}

		instance = this;
	}

	IEnumerator Start () {
		if (GameSession.isReplay) {
			startReplay ();
		} else {
			// Recording begins 0.05 s after scene start and captures the GameSession team lists as
			// they stand at that moment.
			yield return new WaitForSeconds (0.05f);
			startRecord ();
		}

		yield return null;
	}

	void LateUpdate() {
		// R reloads the scene in replay mode using the data just recorded, once a frame is recorded.
		if (Input.GetKeyDown (KeyCode.R) && data != null && data.frames.Count > 0) {
			GameSession.isReplay = true;

			SceneManager.LoadScene ("KickScene");
		}

		// Runs in LateUpdate, after the frame's movement, so a recorded snapshot matches what was
		// drawn.
		if (_recording) {
			record ();
		} else if (_replaying) {
			replay();
		}
	}

	#region 录制
	public void startRecord() {
		ball = GameObject.FindGameObjectWithTag ("ball").transform;

		GameSession.instance.teamMates.ForEach (p => {
			friends.Add (p.transform);
			friendsAni.Add(p.GetComponentInChildren<SimpleAni> ());
		});
		GameSession.instance.enemeys.ForEach (p => {
			enemeys.Add (p.transform);
			enemeysAni.Add(p.GetComponentInChildren<SimpleAni> ());
		});

		GameObject k = GameObject.FindGameObjectWithTag ("keeper");
		if (k != null) {
			keeper = k.transform;
			keeperAni = keeper.GetComponentInChildren<SimpleAni> ();
		}

		// The counts are fixed here; players added to the session later are not recorded.
		friendsNum = friends.Count;
		enemeysNum = enemeys.Count;

		data = new ReplayData ();
		data.haveKeepr = keeper != null;

		if (GameSession.mode == GameMode.LEAGUE) {
			data.kit1 = LeagueClothesSession.myKit;
			data.kit2 = LeagueClothesSession.enemeyKit;

			data.team1 = MatchSimulator.instance.team1;
			data.team2 = MatchSimulator.instance.team2;
		} else {
			data.kit1 = Cookie.friendCloth;
			data.kit2 = Cookie.enemyCloth;
		}

		LevelData levelData = LevelManager.instance.getDataByLevel (GameSession.level);

		data.camType = levelData.camType;
		data.forwardCamType = levelData.forwardCamType;
		data.windVel = levelData.windVel;
		data.groundID = levelData.groundID;

		_recording = true;
	}

	void record() {
		// Recording stops for good when the session ends, when the frame cap is reached, or 2.5 s
		// after a goal or loss.
		if (GameSession.instance.isSessionEnd) {
			return;
		}

		// Once maxFrames frames exist, no further frame is recorded.
		if (ReplayManager.data.frames.Count >= maxFrames) {
			return;
		}

		if (GameSession.instance.isGoal || GameSession.instance.isLose) {
			// Zero means the end timer has not started; the first goal or loss frame stores its
			// time.
			if (_endStartTime == 0) {
				_endStartTime = Time.time;
			}
			if (Time.time - _endStartTime >= 2.5f) {
				return;
			}
		}

		FrameData data = getFrame();

		// Snapshots are taken only while a shot, animation or dribble is in progress, so idle time
		// leaves no frames.
		if (needRecord) {
			if (keeper != null) {
				data.keeper = recordPlayer (this.keeper, keeperAni, true);
			}

			data.ball = recordBall ();

			for (int j = 0; j < enemeysNum; j++) {
				data.enemeys.Add (recordPlayer (enemeys [j], enemeysAni [j]));
			}

			for (int j = 0; j < friendsNum; j++) {
				data.friends.Add (recordPlayer (friends [j], friendsAni[j]));
			}

			if (GameSession.instance.getBallEffect) {
				// frames.Count here equals the index this frame will receive once it is added
				// below.
				addEvent(new ReplayEventData(ReplayEventType.GET_BALL, ReplayManager.data.frames.Count));
				GameSession.instance.getBallEffect = false;
			}


			if (GameSession.instance.kickBallEffect) {
				addEvent(new ReplayEventData(ReplayEventType.SHOOT_ME, ReplayManager.data.frames.Count));
				GameSession.instance.kickBallEffect = false;
			}

			// resultRecorded limits the result to one GOAL or LOSE event. goalMan is the scorer's
			// index in teamMates, or -1 if the scorer is not in the list.
			if (GameSession.instance.isGoal && !resultRecorded) {
				resultRecorded = true;
				addEvent(new ReplayEventData(ReplayEventType.GOAL, ReplayManager.data.frames.Count));
				if(GameSession.instance.HoldingBallTeamMate != null){
					ReplayManager.data.goalMan = GameSession.instance.teamMates.IndexOf( GameSession.instance.HoldingBallTeamMate);
				}
			} else if (GameSession.instance.isLose && !resultRecorded) {
				resultRecorded = true;
				addEvent(new ReplayEventData(ReplayEventType.LOSE, ReplayManager.data.frames.Count));
			}

			ReplayManager.data.frames.Add (data);
		}
	}

	private bool needRecord {
		get{
			if (GameSession.instance.shooted) {
				return true;
			}

			if (GameSession.instance.isPlayingAni) {
				return true;
			}

			if (GameSession.instance.isDribble) {
				return true;
			}
			return false;
		}
	}
	#endregion

	/// <summary>
	/// Setting the frame poses the scene at once, which lets a timeline jump to any frame.
	/// </summary>
	public int currentFrame {
		get {
			return _currentFrame;
		} 
		set {
			_currentFrame = value;

			playFrame (_currentFrame);
		}
	}

	public void startReplay() {
		rebuildScene ();
		_replaying = true;
	}
	private void replay() {
		if (!enabled) {
			return;
		}

		// After the last frame the replay holds for 0.05 s and then restarts from frame 0.
		// CancelInvoke keeps repeated end frames from queuing several restarts.
		if (!paused) {
			playFrame (_currentFrame);

			_currentFrame++;
			if (_currentFrame >= ReplayManager.data.frames.Count) {
				_currentFrame = ReplayManager.data.frames.Count - 1;
				paused = true;

				CancelInvoke ("resetReplay");
				Invoke ("resetReplay", 0.05f);
			}
		}
	}

	private void resetReplay() {
		_currentFrame = 0;
		paused = false;
	}

	public FrameData currentFrameData {
		get {
			return ReplayManager.data.frames [_currentFrame];
		}
	}

	private void playFrame(int value) {
		FrameData f = ReplayManager.data.frames [value];

		setTrans (ballForReplay, f.ball, null);

		// The ball trail is shown only from frame 1 onward during normal play, so it never streaks
		// across a jump or a pause.
		if (value >= 1 && !paused) {
			if (!ballTail.activeSelf) {
				ballTail.SetActive (true);
			}
		} else {
			if (ballTail.activeSelf) {
				ballTail.SetActive (false);
			}
		}

		if (keeperForReplay != null) {
			if (keeperForReplay.gameObject.activeSelf) {
				setTrans (keeperForReplay, f.keeper, keeperAni);
				keeperAni.forceSetAni (f.keeper.aniDex, f.keeper.aniFrame);
			}
		}

		int count = enemeysForReplay.Count;

		// Entities are matched by list position. Entity i uses the i-th recorded entry of each
		// frame and the i-th animator, which rebuildScene filled in the same order.
		for (int i = 0; i < count; i++) {
			setTrans (enemeysForReplay [i], f.enemeys [i], enemeysAni [i]);
			enemeysAni [i].forceSetAni (f.enemeys [i].aniDex, f.enemeys [i].aniFrame);
		}

		count = friendsForReplay.Count;
		for (int i = 0; i < count; i++) {
			setTrans (friendsForReplay [i], f.friends [i], friendsAni[i]);
			friendsAni [i].forceSetAni (f.friends [i].aniDex, f.friends [i].aniFrame);
		}
		List<ReplayEventData> frameEvents = ReplayManager.data.events.FindAll(p=>p.frame == value);
		count = frameEvents.Count;

		for (int i = 0; i < count; i++) {
			handleEvent (frameEvents [i]);
		}

		// Fires for both frame 0 and frame 1.
		if (value <= 1 && onFirstFrame != null) {
			onFirstFrame ();
		}
	}

	private void handleEvent(ReplayEventData e) {
		if (!isDraging) {
			// Outside dragging, shot and ball-pickup events show their effect and skip one extra
			// frame.
			switch (e.type) {
			case ReplayEventType.SHOOT_ME:
				showEffect (e.type);
				_currentFrame++;
				break;
			case ReplayEventType.GET_BALL:
				showEffect (e.type);
				_currentFrame++;
				break;
			}
		}

		switch (e.type) {
		case ReplayEventType.GOAL:
			break;
		case ReplayEventType.LOSE:
			break;
		case ReplayEventType.SOUND:
			// The stored sound name picks the clip; names not listed play nothing.
			if (!isDraging) {
				if (e.sound == "barHitBallSound") {
					SoundManager.playSound(SoundManager.instance.barHitBallSound, 0f, e.soundVol);
				}
				else if (e.sound == "groundHitBallSound") {
					SoundManager.playSound(SoundManager.instance.groundHitBallSound, 0f, e.soundVol);
				}
				else if (e.sound == "bodyHitBallSound") {
					SoundManager.playSound(SoundManager.instance.bodyHitBallSound, 0f, e.soundVol);
				}
				else if (e.sound == "keeperHitBallSound") {
					SoundManager.playSound(SoundManager.instance.keeperHitBallSound, 0f, e.soundVol);
				}
				else if (e.sound == "modelHitBallSound") {
					SoundManager.playSound(SoundManager.instance.modelHitBallSound, 0f, e.soundVol);
				} else if (e.sound == "netHitBallSound") {
					SoundManager.playSound(SoundManager.instance.netHitBallSound, 0f, e.soundVol);
				}
			}
			break;
		}
	}

	private void setTrans(Transform t, ReplayObjectVO vo, SimpleAni ani){
		// A missing snapshot leaves the object where it is.
		if (vo == null) {
			return;
		}

		t.position = vo.pos;
		t.rotation = vo.rotation;

		if (ani != null) {
			GameObject aniParent = ani.getCurrentAniParentObj ();
			if (aniParent != null) {
				// The recorded x scale is applied to the animation's parent, which mirrors the
				// sprite.
				aniParent.transform.localScale = new Vector3 (vo.scaleX, 1, 1);
			}
		}
	}

	private void rebuildScene() {
		// Uses the first frame to place everything. Frame 0 also sets the number of players, which
		// later frames are indexed against.
		FrameData f = ReplayManager.data.frames [0];

		ballForReplay = GameObject.FindGameObjectWithTag ("ball").transform;
		ballForReplay.transform.position = f.ball.pos;

		ballForReplay.GetComponent<Collider>().enabled = false;
		// The rigidbody is made kinematic before Destroy, because Destroy takes effect only at the
		// end of the frame; the body stays still until then.
		ballForReplay.GetComponent<Rigidbody>().isKinematic = true;
		Destroy (ballForReplay.GetComponent<Rigidbody> ());

		ballForReplay.GetComponent<Ball> ().enabled = false;

		ballTail = ballForReplay.transform.Find ("tail").gameObject;

		enemeysForReplay = new List<Transform> ();
		friendsForReplay = new List<Transform> ();

		if (ReplayManager.data.haveKeepr) {
			keeperForReplay = GameObject.FindGameObjectWithTag ("keeper").transform;
			keeperAni = keeperForReplay.GetComponentInChildren<SimpleAni> ();

			keeperForReplay.transform.position = f.keeper.pos;
			keeperForReplay.transform.rotation = f.keeper.rotation;

			keeperForReplay.GetComponent<APlayer>().isKeeper = true;
			keeperForReplay.gameObject.SetActive (true);

			keeperForReplay.GetComponent<Rigidbody> ().isKinematic = true;
			Destroy (keeperForReplay.GetComponent<Rigidbody> ());

			keeperForReplay.GetComponent<BaseKeeper> ().enabled = false;

			keeperForReplay.GetComponentInChildren<SimpleAni> ().forceSetAni (f.keeper.aniDex, f.keeper.aniFrame);

			if (keeperForReplay.GetComponent<BaseAI> () != null) {
				Destroy (keeperForReplay.GetComponent<BaseAI> ());
			}
		}

		// Each replay player is a fresh prefab copy. Its physics, collider, AI and player logic
		// are disabled or removed, so only recorded data moves it.
		for (int j = 0; j < f.enemeys.Count; j++) {
			GameObject t = Instantiate (playerPrefab);
			enemeysForReplay.Add (t.transform);
			enemeysAni.Add (t.GetComponentInChildren<SimpleAni> ());

			t.transform.position = f.enemeys [j].pos;
			t.transform.rotation = f.enemeys [j].rotation;

			t.GetComponent<Rigidbody> ().isKinematic = true;
			Destroy (t.GetComponent<Rigidbody> ());
			
			t.GetComponent<Collider> ().enabled = false;

			if (t.GetComponent<BaseAI> () != null) {
				Destroy (t.GetComponent<BaseAI> ());
			}
			t.GetComponent<BasePlayer>().isFriend = false;
			t.GetComponent<BasePlayer> ().enabled = false;

			t.GetComponentInChildren<SimpleAni> ().forceSetAni (f.enemeys [j].aniDex, f.enemeys [j].aniFrame);
		}

		for (int j = 0; j < f.friends.Count; j++) {
			GameObject t = Instantiate (playerPrefab);
			friendsForReplay.Add (t.transform);
			friendsAni.Add (t.GetComponentInChildren<SimpleAni> ());

			t.transform.position = f.friends [j].pos;
			t.transform.rotation = f.friends [j].rotation;

			t.GetComponent<Rigidbody> ().isKinematic = true;
			Destroy (t.GetComponent<Rigidbody> ());
			
			t.GetComponent<Collider> ().enabled = false;

			if (t.GetComponent<BaseAI> () != null) {
				Destroy (t.GetComponent<BaseAI> ());
			}
			t.GetComponent<BasePlayer>().isFriend = true;
			t.GetComponent<BasePlayer> ().enabled = false;

			t.GetComponentInChildren<SimpleAni> ().forceSetAni (f.friends [j].aniDex, f.friends [j].aniFrame);
		}
	}

	private ReplayObjectVO recordBall() {
		ReplayObjectVO vo = getVO ();

		vo.pos = ball.position;
		vo.rotation = ball.rotation;

		return vo;
	}

	private ReplayObjectVO recordPlayer(Transform p, SimpleAni ani, bool isKeeper = false) {
		ReplayObjectVO vo = getVO ();

		vo.pos = p.position;
		vo.rotation = p.rotation;
		vo.aniDex = ani.currentAni;
		vo.aniFrame = ani.currentFrame;

		GameObject aniParent = ani.getCurrentAniParentObj ();
		if (aniParent != null) {
			// A missing animation parent is stored as scale 1, which means not mirrored.
			vo.scaleX = aniParent.transform.localScale.x;
		} else {
			vo.scaleX = 1;
		}

		return vo;
	}

	private ReplayObjectVO getVO() {
		return new ReplayObjectVO();
	}

	private FrameData getFrame() {
		return new FrameData ();
	}

	#region  事件
	public void addEvent(ReplayEventData e) {
		// No more than 60 events are kept per recording; later ones are dropped.
		if (data.events.Count < 60) {
			data.events.Add (e);
		}
	}

	private void showEffect(int type) {
		GameObject effectPrefab = null;
		switch (type) {
		case ReplayEventType.GET_BALL:
			
			break;
		case ReplayEventType.SHOOT_ME:
			// A shot spawns the effect at the ball with a kick sound and removes it after 1.2 s. A
			// ball pickup has no effect.
			effectPrefab = Resources.Load<GameObject> ("prefabs/ShootEffect");
			SoundManager.playSound (SoundManager.instance.kickBallSound, 0f, 1f, 1f);
			break;
		default:
			break;
		}

		if (effectPrefab != null) {
			GameObject go = Instantiate (effectPrefab);
			go.transform.position = ballForReplay.transform.position;

			Destroy (go, 1.2f);
		}
	}
	#endregion
}
/// <summary>
/// One entity's snapshot in a frame. scaleX defaults to 1, which means not mirrored.
/// </summary>
[System.Serializable]
public class ReplayObjectVO {
	public Quaternion rotation;
	public Vector3 pos;
	public int aniDex;
	public int aniFrame;
	public float scaleX = 1;
}
