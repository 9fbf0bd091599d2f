/*
 * Decides whether the reward ad offer is available in the current league round.
 */
using UnityEngine;

public class CheckAwardADReady  {
    static string timeStr = "1970-1-1";

    public static bool isReady(LeagueStatusVO statusVO)
    {
        bool ui = false;
        // It is ready in round 1 unless it was already watched then, or once 4 or more rounds have
        // passed since the last watch.
        if (statusVO.round == 1 && statusVO.round != statusVO.lastWatchADRound)
        {
            ui = true;;
        }

        if (Mathf.Abs(statusVO.round - statusVO.lastWatchADRound) >= 4)
        {
            ui = true;
        }
        


        if (Cookie.isAuthorizedVersion && ui )
        {
            return true;
        }
        return false;
    }
}
