/*
 * Places the players for the current level. put() reads the level's settings, then creates in
 * order the kicker, the defensive wall, an optional corner defender, the teammates and the
 * opponents. Each of these is either an AI player built from playerPrefab or a static
 * playerModelPrefab figure. AI players are registered in GameSession's teamMates, teamMatesAndBall
 * or enemeys lists, which other code iterates. Academy mode without the corner camera swaps the
 * wall and the opponents for static models that get no AI and join no session list.
 */
using UnityEngine;
using System.Collections.Generic;

public class PutPlayer : MonoBehaviour {
	public Transform ball, door;
	public GameObject playerPrefab, playerModelPrefab;

	private int playerNum = 3, teammateNum = 2;
	private List<GameObject> players = new List<GameObject>();
	private bool haveKeeper;

	private Camera cam;

	/// <summary>
	/// Fetched afresh from LevelManager on every access, keyed by the current GameSession.level, so
	/// each placement method reads that level's settings.
	/// </summary>
	private LevelData levelData{
		get{
			return LevelManager.instance.getDataByLevel(GameSession.level);
		}
	}

	public void put() {
		playerNum = levelData.playersNum;
		teammateNum = levelData.teamMateNum;
		haveKeeper = levelData.haveKeeper;

		cam = InitScene.instance.enableCam.GetComponent<Camera>();

		// The kicker is created first, so it is added to teamMates and teamMatesAndBall ahead of
		// every teammate.
		putFreeKicker();

		if (GameSession.mode == GameMode.ACADEMY && !levelData.isCornorCam) {
			putPlayerModelWall (levelData.playerWallNum);
		} else {
			putWall (levelData.playerWallNum);
		}

		// Corner levels add one AI defender beside a goal post, on top of the wall and the listed
		// opponents.
		if (levelData.isCornor) {
			putCornorPlayer ();
		}

		putTeamMate ();


		if (GameSession.mode == GameMode.ACADEMY && !levelData.isCornorCam) {
			putPlayerModel ();
		} else {
			putEnemey ();
		}
	}

	/// <summary>
	/// Finds the largest teammate z, starting from -10000 so any real position wins. It then moves
	/// the first enemy without PlayerWallAI to that z plus 0–3 units. The x and y come from the
	/// last enemy in the list. For example, teammates at z 5 and 12 put that enemy somewhere
	/// between z 12 and 15.
	/// </summary>
	private void setOffside() {
		float max = -10000;
		for (int i = 0; i < GameSession.instance.teamMates.Count; i++) {
			if (GameSession.instance.teamMates [i].transform.position.z > max) {
				max = GameSession.instance.teamMates [i].transform.position.z;
			}
		}

		if (GameSession.instance.enemeys.Count > 0) {
			Vector3 p = GameSession.instance.enemeys [GameSession.instance.enemeys.Count - 1].transform.position;

			p.z = max + Random.Range (0f, 3f);

			for (int i = 0; i < GameSession.instance.enemeys.Count; i++) {
				if (GameSession.instance.enemeys [i].GetComponent<PlayerWallAI> () == null) {
					GameSession.instance.enemeys [i].transform.position = p;
					break;
				}
			}
		}
	}

	private void putTeamMate() {
		for (int j = 0; j < levelData.friends.Count; j++) {
		
			GameObject t = Instantiate(playerPrefab);
			// The move-forward AI is used only in open play and receives the same ratio that sets
			// the spawn point; free kicks and corners get the plain FriendPlayerAI.
			if (levelData.friendMoveForward && !levelData.isFreeKick && !levelData.isCornor) {
				FriendPlayerMoveForwardAI ai = t.AddComponent<FriendPlayerMoveForwardAI> ();
				ai.posRatio = levelData.friends [j];
			} else {
				t.AddComponent<FriendPlayerAI> ();
			}
			players.Add(t);
			t.GetComponent<BasePlayer>().isFriend = true;
			GameSession.instance.teamMates.Add(t);
			GameSession.instance.teamMatesAndBall.Add(t);
			// Level data stores spawn points as ratios, which the active camera converts to world
			// positions.
			t.transform.position = InitScene.instance.enableCam.ratioToPos (levelData.friends [j]);
			setRandomRotation (t);
		}
	}

	private void putEnemey() {
		GameObject keeperObj = GameObject.FindGameObjectWithTag ("keeper");

		for (int j = 0; j < levelData.enemeys.Count; j++) {

			GameObject t = Instantiate(playerPrefab);
			players.Add(t);
			t.GetComponent<BasePlayer>().isFriend = false;

			Vector3 p = InitScene.instance.enableCam.ratioToPos (levelData.enemeys [j]);

			// An opponent spawning within 1.5 units of the visible keeper is pushed 1.5 units
			// along x, away from the keeper's side. With the keeper at x 1 and p.x 0.5, p.x
			// becomes -1.
			if (keeperObj != null && keeperObj.activeSelf && Vector3.Distance (keeperObj.transform.position, p) < 1.5f) {
				p = p + Vector3.right * 1.5f * (p.x < keeperObj.transform.position.x ? -1f : 1f);
			}


			t.transform.position = p;
			setRandomRotation (t);
			t.AddComponent<EnemeyPlayerInitAI> ();

			GameSession.instance.enemeys.Add (t);
		}
	}

	//放守卫
	public void putWall(int num) {
		// Builds the AI wall as a row of num players. The row is centred on a point 9.15 units
		// from the ball toward the goal, the regulation free-kick distance, and runs across the
		// line of the shot.
		Vector3 doorPos = door.position;
		doorPos.y = 0f;
		Vector3 ballPos = ball.position;
		ballPos.y = 0f;


		// Both points are flattened to y 0, so the shot direction is horizontal.
		Vector3 dir = (doorPos - ballPos).normalized;


		Vector3 pos = ball.position + dir * 9.15f;

		// Rotating the direction 90° about the vertical axis turns it into the direction the row
		// runs along.
		dir = Quaternion.Euler (0f, 90f, 0f) * dir;

		for (int j = 0; j < num; j++) {
		
			GameObject t = Instantiate(playerPrefab);
			float w = t.GetComponent<Collider> ().bounds.size.x;
			// Players are spaced at 1.6 times their collider width, which leaves a gap between
			// neighbours.
			w = w * 1.6f;

			Vector3 p = pos + dir * w * j;
			// Centres the row on pos: with 4 players at spacing 0.8, offsets run from -1.2 to
			// +1.2.
			p -= dir * w * (num - 1) / 2f;

			p.y = 0f;

			// A random shift of up to 0.1 units along the shot line keeps the row from looking
			// perfectly straight.
			p += (doorPos - ballPos).normalized * Random.Range (-0.1f, 0.1f);

			//防止站到球门后面去了
			if (p.z < door.transform.position.z - 0.5f) {
				t.transform.position = p;



				t.AddComponent<PlayerWallAI> ();
				t.GetComponent<BasePlayer> ().isFriend = false;

				players.Add (t);
				GameSession.instance.enemeys.Add (t);
			} else {
				// Rejected players are never registered, so the wall can end up with fewer than
				// num members.
				Destroy(t);
			}
		}

	}

	public void putCornorPlayer() {
		Vector3 pos = door.position;

		// The defender stands 3.9 units to the side of the goal centre and 0.85 units toward the
		// field (lower z). It takes the left side for LEFT_CORNOR and the right side for any other
		// camera type.
		if (levelData.camType == CamType.LEFT_CORNOR) {
			pos = pos + new Vector3 (-3.9f, 0f, -0.85f);
		} else {
			pos = pos + new Vector3 (3.9f, 0f, -0.85f);
		}

		GameObject t = Instantiate (playerPrefab);

		t.transform.position = pos;
		t.AddComponent<PlayerStandNearPostAI> ();
		t.GetComponent<BasePlayer> ().isFriend = false;

		players.Add (t);
		GameSession.instance.enemeys.Add (t);

		setTowardsBallRotation (t);
	}



	/// <summary>
	/// Same layout as putWall, but with static models: spacing is 1.05 times the width, jitter is
	/// ±0.03, and each model turns to face the ball. No AI is added and nothing is registered.
	/// </summary>
	public void putPlayerModelWall(int num) {
		Vector3 doorPos = door.position;
		doorPos.y = 0f;
		Vector3 ballPos = ball.position;
		ballPos.y = 0f;


		Vector3 dir = (doorPos - ballPos).normalized;


		Vector3 pos = ball.position + dir * 9.15f;

		dir = Quaternion.Euler (0f, 90f, 0f) * dir;

		for (int j = 0; j < num; j++) {

			GameObject t = Instantiate(playerModelPrefab);
			float w = t.GetComponentInChildren<Collider> ().bounds.size.x;
			w = w * 1.05f;

			Vector3 p = pos + dir * w * j;
			// With 4 models at spacing 1, this offset gives positions from -2 to +1 around pos.
			p -= dir * w * num / 2f;

			p.y = 0f;

			p += (doorPos - ballPos).normalized * Random.Range (-0.03f, 0.03f);

			//防止站到球门后面去了
			if (p.z < door.transform.position.z - 0.5f) {
				t.transform.position = p;

				setTowardsBallRotation (t);
			} else {
				Destroy(t);
			}
		}

	}

	/// <summary>
	/// Static opponents at the level's enemy ratios, each facing the ball; they take no part in the
	/// session lists.
	/// </summary>
	private void putPlayerModel() {
		for (int j = 0; j < levelData.enemeys.Count; j++) {
			GameObject t = Instantiate (playerModelPrefab);
			t.transform.position = InitScene.instance.enableCam.ratioToPos (levelData.enemeys [j]);
			setTowardsBallRotation (t);
		}
	}

	private void putFreeKicker() {
		GameObject t;
		t = Instantiate(playerPrefab);

		players.Add(t);

		t.GetComponent<BasePlayer> ().isFriend = true;
		// With no ball arrival time set, set pieces and walls use FreeKickAI and open play uses
		// DribbleKickAI. Otherwise the kicker shoots, either directly or after a run-up.
		if (levelData.ballComeTime == 0f) {
			if (levelData.isFreeKick || levelData.isPenalty || levelData.playerWallNum > 0 || levelData.isCornor) {
				t.AddComponent<FreeKickAI> ();
			} else {
				t.AddComponent<DribbleKickAI> ();
			}
		} else {
			if (GameSession.mode == GameMode.COMPARE) {
				// Compare mode decides by level parity, so the same level always picks the same
				// AI. Odd levels, or any wall, shoot directly.
				if (GameSession.level % 2 == 1 || levelData.playerWallNum != 0) {
					t.AddComponent<DirectShootAI> ();
				} else {
					t.AddComponent<RunToShootAI> ();
				}
			} else {
				// Outside Compare mode a direct shot has a 40% chance (a roll of 0.6 or more), or
				// is certain when there is a wall.
				if (Random.Range (0f, 1f) >= 0.6f || levelData.playerWallNum != 0) {
					t.AddComponent<DirectShootAI> ();
				} else {
					t.AddComponent<RunToShootAI> ();
				}
			}
		}

		GameSession.instance.teamMates.Add(t);
		GameSession.instance.teamMatesAndBall.Add(t);
		// Marks this player as the kicker, as distinct from the teammates added later.
		t.GetComponent<APlayer>().isFirstPlayer = true;
	}

	//自由方向
	private void setRandomRotation(GameObject target) {
		// Turns the player toward the ball on the ground plane, then adds a random yaw of up to
		// 50° either way.
		Vector3 dir = ball.transform.position - target.transform.position;
		dir.y = 0f;
		Quaternion q = Quaternion.LookRotation(dir);
		q = q * Quaternion.Euler(new Vector3(0f, Random.Range(-50f, 50f), 0f));

		if (Vector3.Distance (target.transform.position, ball.transform.position) < 8f) {
			target.transform.localRotation = q;
		} else {
			target.transform.localRotation = q;
		}
	}

	//朝向球
	private void setTowardsBallRotation(GameObject target) {
		// Zeroing y keeps the rotation upright even when the ball is above the ground.
		Vector3 dir = ball.transform.position - target.transform.position;
		dir.y = 0f;
		Quaternion q = Quaternion.LookRotation(dir);

		target.transform.rotation = q;
	}
}
