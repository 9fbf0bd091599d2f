/*
 * Shows five dots for a challenge run. Recorded results are tinted win or lose, and pending dots
 * are white. An effect sits over the next dot, and a coroutine polls every frame until the session
 * ends, then recolours the dots and fades the effect to the outcome colour. Outside challenge mode
 * the object hides itself.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class ChallengeProgress : MonoBehaviour
{
		public Color winColor;
		public Color loseColor;

		private GameObject effect;
		private List<GameObject> dots = new List<GameObject> ();

		private void Start ()
		{
				if (GameSession.mode != GameMode.CHALLENGE) {
						gameObject.SetActive (false);
						return;
				}

				for (int i = 1; i <= 5; i++) {
						dots.Add (transform.Find ("dot" + i).gameObject);
				}

				effect = transform.Find ("DotEffect").gameObject;
				effect.SetActive (false);

				// When all five results are recorded, there is no next dot, so the effect keeps
				// its prefab position.
				if (GameSession.challengeResult.Count < dots.Count) {
						effect.transform.localPosition = dots [GameSession.challengeResult.Count].transform.localPosition;
				}

				transform.Find ("frameEffect").localPosition = effect.transform.localPosition;

				refresh ();
				StartCoroutine (checkEnd ());

				transform.Find ("levelTxt").GetComponent<Text> ().text = GameSession.level.ToString ();
		}
	
		private void refresh ()
		{
				int n = dots.Count;
				int m = GameSession.challengeResult.Count;
				for (int i = 0; i < n; i++) {
						// Example: two results recorded: dots 0 and 1 are coloured and dots 2 to 4
						// are white.
						if (i >= m) {
								dots [i].GetComponent<Image> ().color = Color.white;
						} else {
								dots [i].GetComponent<Image> ().color = GameSession.challengeResult [i] ? winColor : loseColor;
						}
				}
		}

		private IEnumerator checkEnd ()
		{
				while (true) {
						if (GameSession.instance.isEnd) {
								// Refreshed again because a win is added to challengeResult when
								// the attempt ends, which colours the dot under the effect.
								refresh ();
								effect.SetActive (true);
								Color c = GameSession.instance.isGoal ? winColor : loseColor;
								effect.GetComponent<Image> ().DOColor (c, 0.8f);
								transform.Find ("frameEffect").gameObject.SetActive (false);
								yield break;
						} else {
								yield return null;
						}
				}
		}
}
