/*
 * Moves the current league to the next season once every round is played. It records the finished
 * season in history, replacing any entry for the same season. It then advances the season, resets
 * round, records, achievements and training, and adds 6 goal attempts. Finally it applies the new
 * team and difficulty, rebuilds the teams and saves.
 */
using UnityEngine;

/**
 * 1. increase season
 * 2. record history
 * */
public class InitNextSeasonCommand
{
    public void excute(int teamID, int difficulty)
    {
        var vo = CookieForLeague.currentLeagueData;
        // round only exceeds totalRounds after the last round, e.g. with 30 rounds it must be 31
        // here.
        if(vo.round <= TeamsConfigProxy.instance.totalRounds)
        {
            Debug.LogWarning("season "+vo.season+ " is in round " +vo.round+" ,cant start next season");
            return;
        }
        //record history
        var hv = MakeHistroyVOUtil.make(vo);

        var hisIndex = vo.histroy.FindIndex(pp=>pp.season == hv.season);
        if(hisIndex >= 0)
        {
            vo.histroy[hisIndex] = hv;
            Debug.LogWarning("histroy repeat "+ hv.season);
        }
        else
        {
            vo.histroy.Add(hv);
        }

        // Kept because getNextSeasonTeams needs the team from the season just ended.
        int preTeam = vo.myTeam;

        vo.season ++;
        vo.round =1;
        vo.goalAttempt += 6;
        vo.myTeam = teamID;
        vo.difficulty = difficulty;
        vo.records.Clear();
        vo.achievements.Clear();
        vo.bestTrainGoals = 0;
        vo.trainTimes = 0;
        vo.resetTraining();

        vo.setCurrentTeams(SetTeamsUtil.getNextSeasonTeams(vo, preTeam));//Team Status also 
        SetTeamsUtil.resetTeamStatus(vo);

        CookieForLeague.saveCurrentLeague();
        Debug.Log(">>> init season "+ vo.season +"  with team:"+vo.myTeam+"  and difficulty:"+vo.difficulty );
    }

}
