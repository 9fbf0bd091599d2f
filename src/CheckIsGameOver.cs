/*
 * After a shot, decides whether the attempt ends in a goal or a loss, updates goal counts and
 * lives, and later routes to the next scene or view per mode. LateUpdate accumulates time since
 * the shot and runs its checks every tenth frame. Losses come from a session flag, a stalled or
 * deflected ball, or the ball leaving the camera bounds. onGameOver sets isEnd, which stops
 * further checks. showResultView is guarded by resultShown, so results are handled once.
 */
using UnityEngine;

public class CheckIsGameOver : MonoBehaviour {
	public static CheckIsGameOver instance;
	public GameObject ball;
	public GameObject door;
	
	private Vector3 _orgBallPos;
	private LevelData _levelData;
	private Rigidbody _ballRig;
	private Transform _ballTrans;
	private Transform _doorTrans;
	private float passedTime = 0;
	private int stopTime = 0;
	public bool resultShown = false;

	void Start () {
		_orgBallPos = ball.transform.position;
		_levelData = LevelManager.instance.getDataByLevel (GameSession.level);

		// With no best recorded yet, the flag is set so the first record ever set does not open
		// NewRecordView.
		if (Cookie.bestAcademyGoal == 0) {
			GameSession.shownArcadeNewRecord = true;
		}
		_ballRig = ball.GetComponent<Rigidbody> ();
		_ballTrans = ball.transform;
		_doorTrans = door.transform;

		instance = this;

		if (GameSession.isReplay) {
			enabled = false;
		}
	}
	
	void OnDestroy() {
		instance = null;
	}
	
	/// <summary>
	/// Set by OnApplicationPause, so time spent paused is not counted toward passedTime.
	/// </summary>
	private bool _paused = false;

	/// <summary>
	/// Post-incremented counter starting at 1. Checks run when it is a multiple of 10, so the first
	/// check comes on the tenth frame that reaches this point, while passedTime still grows every
	/// frame.
	/// </summary>
	private int _time = 1;
	
	void LateUpdate () {
		if (GameSession.isReplay)
			return;

		if (GameSession.instance.isEnd)
			return;

		if (Time.timeScale == 0) 
			return;

		if (!GameSession.instance.shooted) {
			// Kept at zero until the shot, so passedTime measures time since the kick.
			passedTime = 0;
			return;
		}

		// A dribble with a single teammate skips checks entirely, and the timer does not advance.
		if (GameSession.instance.isDribble && GameSession.instance.teamMates.Count == 1) {
			return;
		}

		if (!_paused) {
			passedTime += Time.deltaTime;
		}

		if (_time++ % 10 != 0) {
			return;
		}

		if (GameSession.instance.isGoal) {
			onGameOver(true);
		} else {
			bool needBeLose = false;

			if (GameSession.instance.isLose) {
				needBeLose = true;
			}

			// This sets isLose after needBeLose was read, so onGameOver follows on the next check,
			// ten frames later.
			if (passedTime > 0.5f && _ballTrans.position.z < _orgBallPos.z && _levelData.camType == CamType.TV && _levelData.friends.Count == 0 && !GameSession.instance.isGoal) {
				GameSession.instance.isLose = true;
			}

			// The && means shoudBeLose runs only after 2 s. Because it advances stopTime, stops
			// are counted per check, not per frame.
			if (passedTime >= 2f && shoudBeLose) {
				needBeLose = true;
			}

			if (needBeLose) {
				if (!GameSession.instance.isGoal) {
					GameSession.instance.isLose = true;
				}

				onGameOver(false);
			}

			if (passedTime > 0.5f) {
				// It only sets isLose, so as above the game ends on a later check.
				checkIsOutOfCam();
			}
		}
	}

	public void checkIsOutOfCam() {
		Vector3 position = _ballTrans.position;

		if (isBallOutOfCamera(position) && !GameSession.instance.isGoal) {
			GameSession.instance.isLose = true;
		}
	}

	/// <summary>
	/// The allowed area shrinks by 0.5 with more than one teammate, and doubles to 1 on corner-cam
	/// levels. Example: offset 1 marks the ball out past maxX − 1, below minX + 1, or below minZ +
	/// 0.5.
	/// </summary>
	public bool isBallOutOfCamera(Vector3 position) {
		ACam acam = InitScene.instance.enableCam;
		float offset = GameSession.instance.teamMates.Count > 1 ? 0.5f : 0;
		
		if (_levelData.isCornorCam) {	//for connor level
			offset *= 2;
		}

		if (position.x > acam.getMaxX(position.z) - offset) {
			return true;
		} else if (position.x < acam.getMinX(position.z) + offset) {
			return true;
		} else if (position.z < acam.minZ + offset / 2) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// On a win in academy, goalNum is incremented and the best is raised; the record view opens at
	/// most once per session. League shows a goal or an assist depending on whether the ball holder
	/// is the first player. Any loss costs a life, and challenge records only wins.
	/// </summary>
	private void onGameOver(bool win) {
		bool FIRST_PLAYER = true;
		if (win) {
			if (GameSession.mode == GameMode.ACADEMY) {
				GameSession.goalNum++;

				if (GameSession.goalNum > Cookie.bestAcademyGoal) {
					if (!GameSession.shownArcadeNewRecord && Cookie.bestAcademyGoal != 0) {
						NewRecordView.create ();
						GameSession.shownArcadeNewRecord = true;
					}
					
					Cookie.bestAcademyGoal = GameSession.goalNum;
				}

				// Academy goals still cost a life unless a target zone was hit or this is the curve
				// (bonus) level.
				if (!GameSession.instance.hitBullEye && !_levelData.showBezier) {
					GameSession.instance.life --;
				}
			}

			if (GameSession.mode == GameMode.LEAGUE) {
				GoalOrAssistView.create (GameSession.instance.HoldingBallTeamMate.GetComponent<APlayer> ().isFirstPlayer == FIRST_PLAYER);
			}

			GameSession.instance.isFirstPlayerGoal = GameSession.instance.HoldingBallTeamMate.GetComponent<APlayer> ().isFirstPlayer == FIRST_PLAYER;
		} else {
			if (GameSession.mode == GameMode.ACADEMY) {
				AcademyLevelManager.reset ();
			} else {
				SoundManager.playSound (SoundManager.instance.disappointSound, 0, 1.0f, 1.0f);
			}

			GameSession.instance.life --;
		}

		if (GameSession.mode == GameMode.CHALLENGE && win) {
			GameSession.challengeResult.Add(win);
		}

		// Ends LateUpdate checking here and lets ChallengeProgress and similar pollers react.
		GameSession.instance.isEnd = true;

		float delay = win ? 3f : 3f;
	}

	/// <summary>
	/// A ball moving forward faster than 1 on z, or any level with friends, never counts as lost.
	/// Otherwise it is lost after repeated near-stops, after hitting a model more than 6 units
	/// short of the door, or when it is outside the door area after touching keeper or door and not
	/// heading into a danger trigger.
	/// </summary>
	private bool shoudBeLose {
		get {
			Vector3 velocity = _ballRig.velocity;

			if (velocity.z > 1)
				return false;

			if (_levelData.friends.Count > 0) {
				return false;
			}

			bool hitKeeperOrDoor = GameSession.instance.hitKeeper || GameSession.instance.hitDoor;

			Vector3 vel = _ballRig.velocity;
			if (vel.magnitude < 0.06f) {
				// The values 0 to 3 return false, so the fifth consecutive slow check returns
				// true. Any faster check resets the count.
				if (stopTime ++ > 3) {
					return true;
				}
			} else {
				stopTime = 0;
			}

			if (GameSession.instance.hitModel) {
				if (_doorTrans.position.z - _ballTrans.position.z > 6f) {
					return true;
				}
			}

			// Out means more than 6 units short of the door on z, or more than 10 units to either
			// side on x.
			bool out_ = !(_doorTrans.position.z - _ballTrans.position.z < 6f && Mathf.Abs(_ballTrans.position.x - _doorTrans.position.x) < 10f);
			if (out_ && hitKeeperOrDoor && !isInDangerDir) {
				return true;
			}
			return false;
		}
	}

	public void quickEnd() {
		if (resultShown)
			return;

		showResultView ();
	}

	/// <summary>
	/// isSessionEnd is set even if results were already shown. Without a session the league scene
	/// is loaded directly.
	/// </summary>
	public void showResultView() {
		if (GameSession.instance == null) {
			Application.LoadLevel ("LeagueScene");
			return;
		}

		GameSession.instance.isSessionEnd = true;
		
		if (resultShown)
			return;

		if (GameSession.instance.isGoal) {
			onWin();
		} else {
			onLose();
		}
		
		resultShown = true;

		if (GameSession.mode == GameMode.LEAGUE && MatchSimulator.instance != null) {
			// A league loss over the base line, last touched by an opponent, regenerates a level
			// and reloads the kick scene. The last argument is 2 when the ball left to the right
			// of the door and 1 otherwise.
			if (GameSession.instance.isLose && GameSession.instance.isOutBaseLine && GameSession.instance.isOpponentLastHitBall) {
				MatchSimulator.instance.addReplay(ReplayManager.data, false, true, false);
				LeagueLevelManager.generate(false, false, true, 3, true, false, GameSession.instance.outBaseLinePos.x > GameConfig.doorPos.x ? 2 : 1);
				Application.LoadLevel("KickScene");
			} else {
				PlayerControlResultVO vo = new PlayerControlResultVO();
				
				if (GameSession.instance.isGoal) {
					// A goal by the first player is reported as a goal, and a goal by anyone else
					// as an assist.
					vo.isAssist = !GameSession.instance.isFirstPlayerGoal;
					vo.isGoal = !vo.isAssist;
				}

				MatchSimulator.instance.addReplay(ReplayManager.data, vo.isGoal, !GameSession.instance.isGoal, vo.isAssist);
				MatchSimulator.instance.onPlayerOprateDone(vo);
				Application.LoadLevel ("LeagueScene");
				// A session kept for a goal's replay would outlive the load and hand its kick to the match
				// again when a highlight closes.
				Destroy(GameSession.instance.gameObject);
			}
		}
	}
	
	/// <summary>
	/// In challenge, the last level on a page opens NextLevelView instead of advancing. In academy,
	/// a win with no lives left ends the run.
	/// </summary>
	private void onWin() {
		if (GameSession.mode == GameMode.CHALLENGE) {
			if (LevelManager.instance.isLastLevelInPage(GameSession.level)) {
				NextLevelView.create();
			} else {
				GameSession.level ++;
				Application.LoadLevel("KickScene");
			}
		} else if (GameSession.mode == GameMode.ACADEMY) {
			if (GameSession.instance.life <= 0) {
				ArcadeResultView.create();
			} else {
				GameSession.level ++;
				Application.LoadLevel("KickScene");
			}
		}
	}
	
	private void onLose() {
		if (GameSession.mode == GameMode.CHALLENGE) {
			LevelData level = LevelManager.instance.getDataByLevel(GameSession.level);
			
			// Tutorial levels refund the life taken in onGameOver, e.g. 3 → 2 → 3, so retries are
			// free.
			if (level.tuto > 0) {
				GameSession.instance.life += 1;
				Application.LoadLevel ("KickScene");
			} else {
				if (GameSession.instance.life <= 0) {
					NextLevelView.create();
				} else {
					Application.LoadLevel("KickScene");
				}
			}
		} else if (GameSession.mode == GameMode.ACADEMY) {
			if (GameSession.instance.life <= 0) {
				ArcadeResultView.create();
			} else {
				AcademyLevelManager.reset ();
				Application.LoadLevel ("KickScene");
			}
		}
	}
	
	private bool isInDangerDir {
		get {
			Ray ray = new Ray(_ballTrans.position, _ballRig.velocity);
			// Looks 30 units along the ball's velocity for objects on the doorDangerTrigger layer
			// only.
			return Physics.Raycast(ray, 30, 1 << LayerMask.NameToLayer("doorDangerTrigger"));
		}
	}
	
	void OnApplicationPause(bool isPause) {
		_paused = isPause;
	}
}
