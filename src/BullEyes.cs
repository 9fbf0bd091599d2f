/*
 * Decides at scene start which of six numbered child targets to show, or hides the whole object.
 * Replays and any mode other than academy or league hide it. In league the target appears only on
 * rounds that are nonzero multiples of three, at most once per match (tracked on MatchSimulator),
 * and never when awardGoalAttempt is set. In academy child "1" is always used and is moved by
 * BullEyePlace, unless the curve level is active.
 */
using UnityEngine;

public class BullEyes : MonoBehaviour {
	
	void Start () {
		if (GameSession.mode == GameMode.REPLAY || GameSession.isReplay) {
			gameObject.SetActive (false);
			return;
		}
		
		if (GameSession.mode == GameMode.ACADEMY) {
			setBullEyeForAcademy ();
		} else if (GameSession.mode == GameMode.LEAGUE) {
			setBullEyeForLeague();
		} else {
			gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// The match-level shownBullEye flag is checked before the round test, so once a target has
	/// been shown in a match, later visits in that match hide it.
	/// </summary>
	private void setBullEyeForLeague() {
		if (MatchSimulator.instance != null && MatchSimulator.instance.awardGoalAttempt) {
			gameObject.SetActive (false);
			return;
		} else if (MatchSimulator.instance != null && MatchSimulator.instance.shownBullEye) {
			gameObject.SetActive (false);
			return;
		}

		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		
		// Example: round 3 gives 3 % 3 == 0 and passes; round 4 and round 0 hide the object.
		if (vo == null || vo.round % 3 != 0 || vo.round == 0) {
			gameObject.SetActive (false);
			return;
		}

		if (MatchSimulator.instance != null) {
			// The flag is set before the child is chosen, so it counts as shown even when the
			// level has no target and index stays 0.
			MatchSimulator.instance.shownBullEye = true;
		}

		// Index 0 matches no child in the loop below, so all six children are hidden while the
		// parent stays active.
		int index = 0;
		LevelData level = LevelManager.instance.getDataByLevel (GameSession.level);
		
		if (level.bullEye) {
			// The integer overload excludes its upper bound, so this picks 1 to 6.
			index = Random.Range (1, 7);
			// If any enemy has z at or below 0.15, only child 1 or 6 is used, each with even odds.
			if (level.enemeys.FindIndex (p => (p.z) <= 0.15f) >= 0) {
				index = Random.Range (0, 1.0f) < 0.5 ? 1 : 6;
			}
		}

		GameObject bullEye = null;

		for (int i = 1; i <= 6; i++) {
			if (i == index) {
				// Children must be named "1" to "6"; Find returns null for a missing name, and the
				// following call then throws.
				transform.Find (i.ToString ()).gameObject.SetActive (true);
				bullEye = transform.Find (i.ToString ()).gameObject;
			} else {
				transform.Find (i.ToString ()).gameObject.SetActive (false);
			}
		}
	}

	private void setBullEyeForAcademy() {
		if (GameSession.showBezier) {
			gameObject.SetActive(false);
			return;
		}

		GameObject bullEye = null;
		
		for (int i = 1; i <= 6; i++) {
			if (i == 1) {
				transform.Find (i.ToString ()).gameObject.SetActive (true);
				bullEye = transform.Find (i.ToString ()).gameObject;
			} else {
				transform.Find (i.ToString ()).gameObject.SetActive (false);
			}
		}

		if (GameSession.mode == GameMode.ACADEMY && bullEye != null) {
			new BullEyePlace().setRandomPos(bullEye);
		}
	}
}
