/*
 * List item showing one finished season from a HistroyVO. Each refresh starts a coroutine that
 * waits by renderOrder and fills the stats only once; hide stops a pending fill and hides the
 * effect child. Stat lines go into the child ARender items in hierarchy order. Nine honor icons
 * turn white when earned and gray otherwise, and onClickAchievement reads that color back to tell
 * AchievementIntroView whether the honor is unlocked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LeagueHistoryRender : ARender
{
    
    void Start()
    {
        // Sizes the item to the canvas width minus 40, e.g. a 1080 wide canvas gives 1040.
        var width = GetComponentInParent<Canvas>().GetComponent<RectTransform>().sizeDelta.x;
        GetComponent<LayoutElement>().preferredWidth =width - 40;
    }
    protected override void refreshView()
    {
        base.refreshView();
        StartCoroutine(showInfo());
    }

    public void hide()
    {
        StopAllCoroutines();
        GetComponentInChildren<HistroyRenderEffect>().hide();
    }

    IEnumerator showInfo()
    {
        // E.g. renderOrder 4 waits 0.2 seconds; from order 20 on, the wait stays at 0.99.
        yield return new WaitForSeconds(Mathf.Min(0.99f, 0.05f * renderOrder));
        // _infoShown keeps later refreshes from rewriting the texts.
        if(!_infoShown)
        {
            refreshInfo();
            refreshAchivements();
        }
        _infoShown = true;
    }

    bool _infoShown = false;

    void refreshAchivements()
    {
        var vo = data as HistroyVO;
        var panel = transform.Find("Panel");

        panel.Find("top/timeTxt").GetComponentInChildren<Text>().text = LM.getText("seasonAndYear_",vo.season, vo.year);
        panel.Find("top/difficulty/Text").GetComponentInChildren<Text>().text =LM.getText("leagueClass")+": "+vo.diffculty;
        panel.Find("top/icon").GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>(TeamsConfigProxy.instance.getTeamVOByID(vo.team).icon);

        for(int i=1;i<=9;i++)
        {
            panel.Find("honors/a"+i).GetComponent<Image>().sprite = Resources.Load<Sprite>("achievementicons/" + i);
        }
        var roundRecords = vo.roundRecords;
        // done means the season has at least totalRounds round records; the rank-based part of
        // honor 3 and all of honor 7 need it.
        var done = roundRecords.Count >= TeamsConfigProxy.instance.totalRounds;

        panel.Find("honors/a" + 1).GetComponent<Image>().color = vo.isChampion ?Color.white :Color.gray;
        panel.Find("honors/a" + 2).GetComponent<Image>().color = vo.isTopScorer? Color.white : Color.gray;
        // Honor 3 is earned by a top-five assist rank in a finished season, or by 20 assists at
        // any point.
        panel.Find("honors/a" + 3).GetComponent<Image>().color = ((vo.assistOrder <= 5 && vo.assistOrder >= 1&&done)||(vo.playerAssist >= 20) )? Color.white : Color.gray;
        panel.Find("honors/a" + 4).GetComponent<Image>().color = vo.isFreeKicker? Color.white : Color.gray;
        panel.Find("honors/a" + 5).GetComponent<Image>().color = (vo.bestTrainGoals >= 35)? Color.white : Color.gray;
        panel.Find("honors/a" + 6).GetComponent<Image>().color = vo.hatTrickNum >=1 ? Color.white : Color.gray;
        panel.Find("honors/a" + 7).GetComponent<Image>().color = (vo.playerAccurate >= 0.5f && done)? Color.white : Color.gray;
        panel.Find("honors/a" + 8).GetComponent<Image>().color = vo.haveKeyGoal ?Color.white :Color.gray;
        panel.Find("honors/a" + 9).GetComponent<Image>().color = (vo.consecutiveWin >= 10)? Color.white:Color.gray;
    }

    void refreshInfo()
    {
        var vo = data as HistroyVO;
        var infoContainer = transform.Find("Panel/infoList");

        // Items are taken in hierarchy order, so infoList needs at least 12 ARender children in
        // this sequence.
        var itemArr = infoContainer.GetComponentsInChildren<ARender>();

        itemArr[0].GetComponentInChildren<Text>().text = LM.getText("orderAndPoints_", getOrderStr(vo.teamOrder), vo.points,vo.roundRecords.Count+"/"+TeamsConfigProxy.instance.totalRounds);
        itemArr[1].GetComponentInChildren<Text>().text = LM.getText("winDrawLose_",getWinDrawLose());
        itemArr[2].GetComponentInChildren<Text>().text = LM.getText("goalAndcleansheet_",vo.myTeamGoals, vo.myTeamLoseGoals,vo.myTeamGoals - vo.myTeamLoseGoals);
        itemArr[3].GetComponentInChildren<Text>().text = LM.getText("consecutiveInfo_",vo.consecutiveWin, vo.consecutiveDrawOrWin);
        itemArr[4].GetComponentInChildren<Text>().text = LM.getText("BiggestWInLose_",getBiggestWinStr(),getBiggestLoseStr());

        itemArr[5].GetComponentInChildren<Text>().text = LM.getText("goalAndOrder_",vo.playerGoals, getOrderStr(vo.scorerOrder),vo.avergyGoals.ToString("#0.0"));
        itemArr[6].GetComponentInChildren<Text>().text = LM.getText("assistAndOrder_",vo.playerAssist, getOrderStr(vo.assistOrder),vo.avergyAssists.ToString("#0.0"));
        itemArr[7].GetComponentInChildren<Text>().text = LM.getText("miss_",vo.playerMiss, getPercentStr( vo.playerAccurate));
        itemArr[8].GetComponentInChildren<Text>().text = LM.getText("freekick_",vo.playerFreeKickGoals,vo.playerFreeKickMiss, getPercentStr(vo.playerFreeAccuracy));
        itemArr[9].GetComponentInChildren<Text>().text = LM.getText("mostGoals_",vo.mostGolas, vo.hatTrickNum);
        itemArr[10].GetComponentInChildren<Text>().text = LM.getText("goalAndAssistStreaks_",vo.consecutiveGoal, vo.consecutiveAssist);
        itemArr[11].GetComponentInChildren<Text>().text = LM.getText("bestTrain_",vo.bestTrainGoals, getTrainAvgGoals());
    }

    public void onClickAchievement(int dex)
    {
        var panel = transform.Find("Panel");
        // Unlock state comes from the icon color set in refreshAchivements, so that must have run
        // before a click.
        var enble = panel.Find("honors/a"+dex).GetComponent<Image>().color == Color.white;
        AchievementIntroView.create(dex,enble);
    }
    string getTrainAvgGoals()
    {
        var vo = data as HistroyVO;
        if(vo.trainTimes ==0) return "0.0";
        // E.g. 30 best goals over 4 sessions gives 7.5.
        return ((vo.bestTrainGoals*1f/vo.trainTimes)).ToString("#0.0");
    }

    string getPercentStr(float value)
    {
        // NaN shows as 0%; otherwise 0.456 rounds to 46%.
        if(float.IsNaN(value))
        {
            return "0%";
        }
        int iValue = Mathf.RoundToInt(value * 100);
        return iValue + "%";
    }

    string getBiggestWinStr()
    {
        var vo = data as HistroyVO;
        var rr = vo.biggestWin;
        // A season with no recorded biggest win shows 0:0.
        if(rr == null) return "0:0";
        return rr.myTeamGoals+":"+rr.opponentGoals;
    }

    string getBiggestLoseStr()
    {
        var vo = data as HistroyVO;
        var rr = vo.biggestLose;
        if(rr == null) return "0:0";
        return rr.myTeamGoals+":"+rr.opponentGoals;
    }

    string getOrderStr(int value)
    {
        // A rank of zero or below shows as N/A.
        if(value <= 0) return "N/A";
        return value.ToString();
    } 

    string getWinDrawLose()
    {
        var vo = data as HistroyVO;
        int win = 0;
        int lose = 0;
        int draw = 0;

        vo.roundRecords.ForEach(p=>
        {
            // 3 points count as a win, 0 or below as a loss, and any other value as a draw; the
            // result reads win/draw/lose.
            if(p.points == 3)
            {
                win++;
            }
            else if(p.points <=0)
            {
                lose ++;
            }
            else
            {
                draw++;
            }
        });
        return win+"/"+draw+"/"+lose;
    }
}
