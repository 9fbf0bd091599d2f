/*
 * Produces a match result by dice rolls instead of playing the match. It makes 5 to 7 chances,
 * since the int Random.Range excludes its max. Each chance goes to a team weighted by its boosted
 * line ratings, then succeeds against the other side's defence. Once a team leads by two or more,
 * its further goals are thinned.
 */
using UnityEngine;

class QuickSimulateMatchUtil {

	public static MatchResult getResult(int team1, int team2, int difficulty){
		var result = new MatchResult ();
		result.team1 = team1;
		result.team2 = team2;

		int shoots = Random.Range (5, 8);

		for (int i = 0; i < shoots; i++) {

			var t1 = TeamsConfigProxy.instance.getTeamVOByID(team1);
			var t2 = TeamsConfigProxy.instance.getTeamVOByID(team2);
			float t1m = t1.middle;
			float t2m = t2.middle;

			float t1a = t1.attack;
			float t2a = t2.attack;

			float t1d = t1.defence;
			float t2d = t2.defence;

			// In each line the stronger side gets a 1.5x boost; ties stay unchanged.
			if (t1m > t2m) {
				t1m *= 1.5f;
			}else if (t1m < t2m) {
				t2m *= 1.5f;
			}

			if (t1a > t2a) {
				t1a *= 1.5f;
			}else if (t1a < t2a) {
				t2a *= 1.5f;
			}

			if (t1d > t2d) {
				t1d *= 1.5f;
			}else if (t1d < t2d) {
				t2d *= 1.5f;
			}

			// Example: rating sums of 30 and 20 give team1 the chance with probability 30/50 =
			// 0.6.
			int trigger = Random.Range (0f, 1f) <= ((t1m + t1a + t1d) / (t1m + t1a + t1d + t2m + t2a + t2d)) ? team1 : team2;
			float attackTeamDefence = trigger == team1 ? t2d : t1d;
			float attackTeamAttack = trigger == team1 ? t1a : t2a;
			// Example: defence 10 against attack 15 gives a 0.4 chance to miss.
			float shootFailChance = attackTeamDefence / (attackTeamDefence + attackTeamAttack);

			int shootPlayerDex = Random.Range (0, TeamsConfigProxy.instance.getTeamVOByID(trigger).attackPlayers.Count);

			if (Random.Range (0f, 1f) <= 0.5f) {
				shootPlayerDex = 0;
			}

			// Falls from 0.5 at difficulty 0 to 0.38 at 5; difficulty 1 gives 0.476. The float
			// division keeps the fraction.
			float suicideChance = Mathf.Lerp(0.5f, 0.38f, difficulty / 5f);
			if (Random.Range (0f, 1f) <= suicideChance) {
				shootPlayerDex = -1;
			}


			int assistPlayerDex = Random.Range (0, TeamsConfigProxy.instance.getTeamVOByID(trigger).middlePlayers.Count);

			if (Random.Range (0f, 1f) <= 0.35f) {
				assistPlayerDex = 0;
			}

			// Assist index follows the scorer index when it is -1.
			if (shootPlayerDex == -1) {
				assistPlayerDex = -1;
			}

			if (Random.Range (0f, 1f) > shootFailChance) {
				if (trigger == team1) {
					int dScore = result.team1Goals - result.team2Goals;
					if (dScore >= 2) {
						// The roll is 1 to 14. A lead of 2 scores when it is below 7 (6 in 14); a
						// lead of 8 or more never scores.
						if (Random.Range(1, 15) < (9 - dScore))
						{
							result.team1GoalPlayers.Add(shootPlayerDex);
							result.team1Goals++;
							result.team1AssitsPlayers.Add (assistPlayerDex);
						}
					} else {
						result.team1GoalPlayers.Add(shootPlayerDex);
						result.team1Goals++;
						result.team1AssitsPlayers.Add (assistPlayerDex);
					}
				} else {
					int dScore = result.team2Goals - result.team1Goals;
					if (dScore >= 2) {
						if (Random.Range(1, 15) < (9 - dScore))
						{
							result.team2GoalPlayers.Add(shootPlayerDex);
							result.team2Goals++;
							result.team2AssitsPlayers.Add (assistPlayerDex);
						}
					} else {
						result.team2GoalPlayers.Add(shootPlayerDex);
						result.team2Goals++;
						result.team2AssitsPlayers.Add (assistPlayerDex);
					}
				}
			}
		}

		return result;

	}

}
