/*
 * Builds a fresh LeagueStatusVO for a new career and writes it to a save slot. It rejects, with a
 * warning and no save, a team ID outside 1 to teamNum, an empty name, a slot index past the save
 * names, or a difficulty outside 1 to 5. Otherwise it fills season, round, team, player data,
 * skills and starting counters. Then it sets first-season teams and replaces whatever was stored
 * under the slot's name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/**
 * 记录当前玩家名，年龄，选择的球队
 * */
class InitLeagueStatusCommand
{
    public void excute(int saveSlotID, int teamID, string myPlayerName,int age,int difficulty, int skillType)
    {
        if(teamID <= 0 || teamID > TeamsConfigProxy.instance.teamNum)
        {
            Debug.LogWarning("inaviable team id " + teamID);
            return;
        }
        if(String.IsNullOrEmpty(myPlayerName))
        {
            Debug.LogWarning("inaviable playerName " + myPlayerName);
            return;
        }
        if(saveSlotID <0 || saveSlotID >= CookieForLeague.LEAGUE_DATA_NAMES.Count)
        {
            Debug.LogWarning("inaviable saveSlotID " + saveSlotID);
            return;
        }
        if(difficulty <=0 || difficulty > 5)
        {
            Debug.LogWarning("inaviable difficulty " + difficulty);
            return;
        }

        string saveName = CookieForLeague.getNameBySlotIndex(saveSlotID);
        var vo = new LeagueStatusVO();
        vo.saveSlotID = saveSlotID;
        DateTime dn = DateTime.Now;
        // The date is stored as unpadded month/day/year text built from the local clock.
        vo.date =dn.Month +"/"+dn.Day+"/"+dn.Year;
        vo.season = 1;
        vo.round = 1;
        vo.myTeam = teamID;
        vo.difficulty = difficulty;
        vo.myPlayerName = myPlayerName;
        vo.initAge = age;
        vo.startYear = 2017;

        // The skill is created here, so the null check inside InitBasicSkillCommand does nothing
        // on this path.
        vo.skill = new PlayerSkillVO();
        new InitBasicSkillCommand().excute(vo, skillType);

        vo.skillPoints = 3;
        vo.histroy = new List<HistroyVO>();
        vo.records = new List<RoundRecords>();
        vo.achievements = new List<int>();
        vo.goalAttempt = 6;
        vo.bestTrainGoals = 0;
        vo.trainTimes = 0;
        vo.setCurrentTeams(SetTeamsUtil.getFirstSeasonTeams(teamID));//Team Status also
        SetTeamsUtil.resetTeamStatus(vo);

        // Deleting before creating leaves the slot holding only the new league.
        CookieForLeague.delete(saveName);
        CookieForLeague.createLeagueData(vo ,saveName);
        Debug.Log(">>>>>>>>>>>>>>>>>>>>>> init league "+vo.myPlayerName);
    }

}
