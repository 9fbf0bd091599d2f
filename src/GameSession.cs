/*
 * Holds the state of a match. Static fields keep data across scene loads (mode, level, lives, goal
 * count, challenge results), while instance fields track one shot or play, such as what the ball
 * hit and who holds it. Awake makes the newest instance the singleton and destroys the previous
 * one unless a replay is running, and reset clears the per-shot flags between attempts. Setting
 * life clamps it to the range 0 to maxLife and notifies every onLifeChangeHander subscriber.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GameSession : MonoBehaviour {

	public static GameSession instance;

    //将此处的isKickScene设为静态变量防止load scene后被reset
    public static bool kickSceneLoadedBefore = false;

    public static GameMode mode = GameMode.CHALLANGE;
	/// <summary>
	/// Lives are static so they survive scene reloads; the life property reads and writes this
	/// field.
	/// </summary>
	static int _life = 3;

	public static bool finishTrain = false;

    //每局的挑战结果
	public static List<bool> challengeResult = new List<bool> ();

    //一场比赛内的进球数,goal +1, miss 设为0
	public static int goalNum = 0;

	public static bool isReplay = false;

	public static bool canUseForceLevel = true;
	static int _level = 0;
	/// <summary>
	/// When this is 0 or more, Awake applies it as the level, provided canUseForceLevel is true.
	/// </summary>
	public int forceLevel = -1;

	public static bool shownArcadeNewRecord = false;

	public static void resetLife(){
		_life = maxLife;
	}
	public int life{
		get{return _life;}
		// The value is clamped before it is stored: with maxLife 5, setting 7 stores 5 and setting
		// -1 stores 0.
		set{			
            if (value > maxLife)
            {
                value = maxLife;
            }
            if (value < 0)
            {
                value = 0;
            }
			_life = value;
			// Handlers are copied first so that a handler which adds or removes itself does not
			// disturb the loop.
			List<Action> handlers = new List<Action> ();
			onLifeChangeHander.ForEach (delegate(Action p) {
				handlers.Add(p);
			});
			for(int i = 0;i < handlers.Count;i++){
				handlers [i] ();	
			}
		}
	}
	public List<Action> onLifeChangeHander = new List<Action>();

	/// <summary>
	/// Challenge mode allows 5 lives and every other mode allows 6.
	/// </summary>
	public static int maxLife{
		get{
			return mode == GameMode.CHALLANGE ? 5 : 6;
		}
	}





	public Vector2 touchPoint;
	public Vector3 shootDir;
	public float powerPercent;


   
	public bool shooted;
    public bool touchedBigBall;
	public bool shooting;

	public bool isGoal;
	bool _isLose;




    public bool isSessionEnd;




	public bool isFirstBallReady = true;
	public bool isPlayerNotShooted = true;
	public Vector3 realBallPos;
	public bool isFirstPlayerGoal;






	public bool isEnd;

	public bool hitDoor;
	public bool hitPlayer;
	public bool hitKeeper;
    public bool hitModel;
	public bool holded;


	public bool powerAndDirSelected;
	public int lastAction = (int)ActionType.FreeKick;

	public bool slideTacled;
	public Vector3 outBaseLinePos = Vector3.zero;
	public bool enemeyTacledBall;

	public List<GameObject> enemeys = new List<GameObject>();
	public List<GameObject> teamMates = new List<GameObject>();
	public List<GameObject> teamMatesAndBall = new List<GameObject>();

	public bool offside;

	public bool usingHead;

	public bool isDribble;
	public bool isPlayingAni;
    public Vector3 lastBallVel = new Vector3();

	public bool getBallEffect;
	public bool kickBallEffect;

	public bool isOutBaseLine;
	public GameObject lastHitBallPlayer;
	/// <summary>
	/// True when the last player to touch the ball has no APlayer or is not a friend; false when
	/// nothing is recorded or the player is friendly.
	/// </summary>
	public bool isOpponentLastHitBall{
		get{
			if (lastHitBallPlayer == null) {
				return false;
			}
			if (lastHitBallPlayer.GetComponent<APlayer> () != null && lastHitBallPlayer.GetComponent<APlayer> ().isFriend) {
				return false;
			}
			return true;
		}
	}


	public int friendCloth = 1;
	public int enemeyCloth = 2;

	GameObject _HoldingBallTeamMate;

	public GameObject HoldingBallTeamMate {
		get {
			return _HoldingBallTeamMate;
		}
		set {
			_HoldingBallTeamMate = value;
		}
	}

	public bool dontCatchBall;

	public bool havePain;

	public bool hitBullEye;
	public static int hitBullEyeNum = 0;


	public static bool showBezier = false;
    public bool applause;

    public bool isLose
    {
        get
        {
            return _isLose;
        }

        set
        {
            _isLose = value;
        }
    }

    public static int level
	{
		get
		{
			return _level;
		}

		set
		{
			_level = value;
		}
	}

  

    void Awake() {
		// During a replay the new session object is discarded and the existing one is kept.
		if (isReplay) {
			Destroy (gameObject);
			return;
		}
        if (instance != null)
        {
			// The newest instance wins, and the earlier one is destroyed.
			Destroy(instance.gameObject);
		}
		instance = this;
		if(forceLevel >= 0 && canUseForceLevel){
			level = forceLevel;
		}
	}

    /// <summary>
    /// Clears the per-shot flags only; lists, lives and static fields are left untouched.
    /// </summary>
    public void reset()
    {
        touchedBigBall = false;
        shooted = false;
        hitDoor = false;
        powerPercent = 0;
        hitPlayer = false;
        hitKeeper = false;
		dontCatchBall = false;
		hitBullEye = false;
		enemeyTacledBall = false;
        hitModel = false;
        applause = false;
		isPlayingAni = false;
		shooting = false;
		slideTacled = false;
    }


	/// <summary>
	/// True if any of the four hit flags is set.
	/// </summary>
	public bool hitSomthing{
		get{
			return hitDoor || hitKeeper || hitPlayer || hitModel;
		}
	}

    static public int keeperCloth = 0;

	void OnDestroy(){
		// Clears the static reference only if it still points here, since a newer session's Awake
		// may already have replaced it.
		if (instance == this) {
			instance = null;
		}
	}
}
