/*
 * Converts goals scored into experience points.
 */
using UnityEngine;

public class CalExpUtil  {

	public static int getExpByGoals(int goalNum)
    {
        int factorNum = goalNum;
        int fullCountGoals = 30;
        if (factorNum > fullCountGoals)
        {
            // Goals past 30 count half, rounded up. For 35 goals that is 30 + ceil(2.5) = 33, so
            // 365 points; 0 goals give 0.
            factorNum = fullCountGoals+ Mathf.CeilToInt((factorNum - fullCountGoals) / 2f);
        }
        int playerGoalExp = factorNum * 10;
        if (factorNum > 0)
        {
            playerGoalExp += 35;
        }

        return playerGoalExp;
    }
}
