/*
 * Runs the on-screen view of one simulated league match. create instantiates the prefab and passes
 * in the encounter and buff. Start fills in team names, icons, zero scores and the goal-attempt
 * count, starts the MatchSimulator on the same object, and begins a coroutine that polls its
 * clock. Public handlers react to MatchEventVO events: they refresh the score, swap the strategy
 * panel for a continue panel at half time and full time, and animate the goal-attempt icon. The
 * view survives scene loads and hides its canvas outside LeagueScene. close fades it out,
 * simulates the round's other matches, opens the results view and destroys itself.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using ProtoBuf;
using UnityEngine.SceneManagement;

public class MatchSimulateView : MonoBehaviour
{
    /// <summary>
    /// Suffix appended to the whole minute shown by tick.
    /// </summary>
    private string minuteMark = "'";
    private string et = "ET";
    /// <summary>
    /// Clock text shown once before the tick loop writes its first value.
    /// </summary>
    private string kickOffTime = "0′";
    public Sprite normalIcon;
    public Sprite fastIcon;
    public Sprite fastestIcon;
    private MatchSimulator _simulator;
    public Button goalAttemptBtn;

    private EncounterVO evo;
    public int buff;
    private Text _timeTxt;
    private Image _maskBg;
    private bool _goalAttemptClicked;
    /// <summary>
    /// Sets buff and evo right after Instantiate; Start runs later and reads both, so they must be
    /// assigned before the next frame.
    /// </summary>
    public static MatchSimulateView create(EncounterVO evo, int buff)
    {
        GameObject prefab = Resources.Load<GameObject>("ui/league/MatchSimulateView");
        GameObject go = Instantiate(prefab);
        MatchSimulateView view = go.GetComponent<MatchSimulateView>();
        view.buff = buff;
        view.evo = evo;
        return view;
    }

    /// <summary>
    /// close fades the masks over hideDuration - 0.15 = 0.65 s and destroys the object after 0.8 s,
    /// so the fades finish first.
    /// </summary>
    float hideDuration = 0.8f;
    void Start()
    {
        // Keeps the view and its running simulator alive across scene changes; onSceneLoaded
        // decides whether the canvas is shown.
        MonoBehaviour.DontDestroyOnLoad(this.gameObject);
        _simulator = GetComponent<MatchSimulator>();

        Transform topTrans = transform.Find("Panel/top");

        goalAttemptBtn.transform.Find("bg").gameObject.SetActive(false);


        LeagueStatusVO lsVO = CookieForLeague.currentLeagueData;

        goalAttemptBtn.GetComponentInChildren<Text>().text = lsVO.goalAttempt.ToString();
        // With no stored goal attempts the button icon is greyed, though it stays clickable;
        // onClickGoalAttempt rejects the click.
        if (lsVO.goalAttempt <= 0)
        {
            goalAttemptBtn.transform.Find("Image").GetComponent<Image>().color = Color.gray;
        }
        topTrans.Find("team1Icon/icon").GetComponent<Image>().sprite = Resources.Load<Sprite>(TeamsConfigProxy.instance.getTeamVOByID(evo.team1).icon);
        topTrans.Find("team2Icon/icon").GetComponent<Image>().sprite = Resources.Load<Sprite>(TeamsConfigProxy.instance.getTeamVOByID(evo.team2).icon);

        topTrans.Find("team1Icon/nameTxt").GetComponent<Text>().text = TeamsConfigProxy.instance.getTeamVOByID(evo.team1).name;
        topTrans.Find("team1Icon/scoreTxt").GetComponent<Text>().text = "0";

        topTrans.Find("team2Icon/nameTxt").GetComponent<Text>().text = TeamsConfigProxy.instance.getTeamVOByID(evo.team2).name;
        topTrans.Find("team2Icon/scoreTxt").GetComponent<Text>().text = "0";

        _timeTxt = topTrans.Find("timeInfo/timeTxt").GetComponent<Text>();

        topTrans.Find("Text").GetComponent<Text>().text = LM.getText("roundInfo_",lsVO.round, TeamsConfigProxy.instance.getTeamVOByID(evo.team1).name, TeamsConfigProxy.instance.getTeamVOByID(evo.team2).name);


        int opponent = lsVO.myTeam == evo.team1 ? evo.team2 : evo.team1;
        // The simulator is started before the tick coroutine so the first poll reads a started
        // match.
        _simulator.startMatch(evo.team1, evo.team2, lsVO.myTeam, lsVO.difficulty, buff);

        StartCoroutine(tick());

        // Removed again in OnDestroy; otherwise the static scene event would keep calling into a
        // destroyed view.
        SceneManager.sceneLoaded += onSceneLoaded;

        if (ADManager.instance != null)
        {
            ADManager.instance.bannerVisible = true;
        }

        _maskBg = transform.Find("Panel/maskBg").GetComponent<Image>();
        // Keeps the prefab's authored alpha, drops the mask to fully transparent white, then fades
        // back to that alpha over 0.7 s after a 0.25 s delay.
        float alpha = _maskBg.color.a;
        _maskBg.color = new Color(1, 1, 1, 0);

        _maskBg.DOFade(alpha, 0.7f).SetDelay(0.25f);
    }


    /// <summary>
    /// Shows the canvas only in LeagueScene and hides it in every other scene, while the match
    /// keeps running underneath.
    /// </summary>
    void onSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == "LeagueScene")
        {
            GetComponentInParent<Canvas>().enabled = true;

            if (ADManager.instance != null)
            {
                ADManager.instance.bannerVisible = true;
            }

            if (_simulator.isRunning)
            {
                // Delayed 0.1 s, then re-syncs the goal-attempt label with the stored league data
                // and any attempt used or awarded this match.
                Invoke("refreshGoalAttemptNum", 0.1f);
            }

        }
        else
        {
            GetComponentInParent<Canvas>().enabled = false;
            
        }
    }

    /// <summary>
    /// Loops until the object is destroyed, redrawing every 0.05 s. The simulator clock restarts
    /// each half, so the second half adds 45: currentTime 12.7 in the second half shows 57 plus the
    /// minute mark. The int cast truncates rather than rounds.
    /// </summary>
    IEnumerator tick()
    {
        _timeTxt.text = kickOffTime;

        while (true)
        {
            var s = string.Empty;
            var time = _simulator.currentTime;
            if (_simulator.isFirstHalf)
            {
                s = ((int)_simulator.currentTime).ToString() + minuteMark;
            }
            else
            {
                s = ((int)_simulator.currentTime + 45).ToString() + minuteMark;
            }
            _timeTxt.text = s;

            yield return new WaitForSeconds(0.05f);
        }
    }


    public void handleGoalEvent(MatchEventVO vo)
    {
        if (vo.isGoal)
        {
            refreshScore();
        }
    }

    void onGoKickScene()
    {
    }

    /// <summary>
    /// The 0.65 s delay keeps the scoreboard from changing the instant a goal event arrives. The
    /// delayed callback reads result when it fires, so it shows the totals at that moment.
    /// </summary>
    public void refreshScore()
    {
        Transform topTrans = transform.Find("Panel/top");

        DelayCall.call((p) =>
        {
            topTrans.Find("team1Icon/scoreTxt").GetComponent<Text>().text = _simulator.result.team1Goals.ToString();
            topTrans.Find("team2Icon/scoreTxt").GetComponent<Text>().text = _simulator.result.team2Goals.ToString();
        }, 0.65f);

    }
    /// <summary>
    /// Maps the slider position to a strategy by exact comparison. Only the minimum value gives
    /// DEFENCE and only the maximum gives ATTACK; every position in between gives MEDIUM.
    /// </summary>
    public void onSilderChange()
    {
        SoundManager.playSound(SoundManager.instance.btnClickSound);
        Transform streTrans = transform.Find("Panel/bottom/stratege");
        var _silder = streTrans.GetComponentInChildren<Slider>();
        if (_silder.value == _silder.minValue)
        {
            _simulator.stratege = StrategeEnum.DEFENCE;
            Debug.Log("defence");
        }
        else if (_silder.value == _silder.maxValue)
        {
            _simulator.stratege = StrategeEnum.ATTACK;
            Debug.Log("attack");
        }
        else
        {
            _simulator.stratege = StrategeEnum.MEDIUM;
            Debug.Log("normal");
        }
    }

    /// <summary>
    /// Cycles timeScale 1 → 0.5 → 0.1 → 1 and swaps the button sprite to match. Any value other
    /// than these three leaves both unchanged.
    /// </summary>
    public void onAcc()
    {
        Image img = transform.Find("Panel/top/timeInfo/accBtn").GetComponent<Image>();
        if (_simulator.timeScale == 1)
        {
            _simulator.timeScale = 0.5f;
            img.sprite = fastIcon;
        }
        else if (_simulator.timeScale == 0.5f)
        {
            _simulator.timeScale = 0.1f;
            img.sprite = fastestIcon;
        }
        else if (_simulator.timeScale == 0.1f)
        {
            _simulator.timeScale = 1;
            img.sprite = normalIcon;
        }
    }

    /// <summary>
    /// At half time the strategy panel gives way to a continue button labelled for the second half,
    /// with highlights still hidden.
    /// </summary>
    public void hanldeFirstHalfEndEvent(MatchEventVO vo)
    {
        transform.Find("Panel/bottom/stratege").gameObject.SetActive(false);
        transform.Find("Panel/bottom/continue").gameObject.SetActive(true);
        transform.Find("Panel/bottom/continue/continueBtn/Text").GetComponent<Text>().text = LM.getText("secondHalf");
        transform.Find("Panel/bottom/continue/highLightBtn").gameObject.SetActive(false);
    }

    /// <summary>
    /// At full time highlights become available and the continue button's Animator is switched off.
    /// </summary>
    public void hanldeSecondHalfEndEvent(MatchEventVO vo)
    {
        transform.Find("Panel/bottom/stratege").gameObject.SetActive(false);
        transform.Find("Panel/bottom/continue").gameObject.SetActive(true);
        transform.Find("Panel/bottom/continue/continueBtn/Text").GetComponent<Text>().text = LM.getText("continue");
        transform.Find("Panel/bottom/continue/highLightBtn").gameObject.SetActive(true);
        transform.Find("Panel/bottom/continue/continueBtn").GetComponentInChildren<Animator>().enabled = false;
    }

    /// <summary>
    /// Ignores taps while the continue panel is hidden, or after close has disabled the raycaster,
    /// so close cannot run twice during the fade-out.
    /// </summary>
    public void onContinue()
    {
        if (!transform.Find("Panel/bottom/continue").gameObject.activeSelf)
        {
            return;

        }

        if (!GetComponentInParent<GraphicRaycaster>().enabled)
        {
            return;

        }

        // isFirstHalf tells the half-time pause apart from full time. The first case resumes play
        // with the strategy panel restored; the second leaves the match.
        if (_simulator.isFirstHalf)
        {
            transform.Find("Panel/bottom/stratege").gameObject.SetActive(true);
            transform.Find("Panel/bottom/continue").gameObject.SetActive(false);
            _simulator.startSecondHalf();

        }
        else
        {
            close();
        }

    }

    public void onHighLights()
    {
        Debug.Log("highLights: " + MatchSimulator.instance.replays.Count);
        // With no recorded replays no highlights view is opened.
        if (MatchSimulator.instance.replays.Count <= 0)
        {
            return;
        }
        HighLightsView.create(MatchSimulator.instance.replays, _simulator.result);

    }

    /// <summary>
    /// Blocks input, slides and hides the child effects, scrolls the list back to the top and fades
    /// both masks. After hideDuration it builds the results and destroys the view.
    /// </summary>
    void close()
    {
        GetComponentInParent<GraphicRaycaster>().enabled = false;
        var slideEffs = GetComponentsInChildren<UISlideEffect>();
        for (int i = 0; i < slideEffs.Length; i++)
        {
            slideEffs[i].hide(false);
        }

        var scoreEffs = GetComponentsInChildren<FBSocreRenderEffect>();

        GetComponentInChildren<ScrollRect>().verticalNormalizedPosition = 1;
        for (int i = 0; i < scoreEffs.Length; i++)
        {
            scoreEffs[i].hide();
        }

        transform.Find("Panel/mask").GetComponent<CanvasGroup>().DOFade(0, hideDuration - 0.15f);

        DelayCall.call((p) =>
        {
            LeagueStatusVO lsVO = CookieForLeague.currentLeagueData;
            // Simulates the rest of this round, then puts the player's own result at index 0 so it
            // heads the results list.
            List<MatchResult> left = new SimulateLeftMatchsAndSaveCommand().excute(_simulator.result, lsVO.round);
            left.Insert(0, _simulator.result);
            AllMatchResultView.create(left);
            Destroy(gameObject);

        }, hideDuration);

        _maskBg.DOFade(0, hideDuration - 0.15f);

        // Logs win, loss or draw from the player's side, with the difficulty as label and the goal
        // difference as value.
        if (_simulator.result.isWin(_simulator.myTeam))
        {
            GAManager.LogEvent("league", "MatchWin", _simulator.difficulty.ToString(), _simulator.myTeamGoals - _simulator.opponentTeamGoals);
        }
        else if (_simulator.result.isLose(_simulator.myTeam))
        {
            GAManager.LogEvent("league", "MatchLose", _simulator.difficulty.ToString(), _simulator.myTeamGoals - _simulator.opponentTeamGoals);
        }
        else
        {
            GAManager.LogEvent("league", "MatchDraw", _simulator.difficulty.ToString(), _simulator.myTeamGoals - _simulator.opponentTeamGoals);
        }
    }

    public void onClickAttack()
    {
        Transform streTrans = transform.Find("Panel/bottom/stratege");
        var _silder = streTrans.GetComponentInChildren<Slider>();
        // Moves the slider to its maximum; the strategy itself is derived from the slider position
        // in onSilderChange.
        _silder.value = _silder.maxValue;
    }
    public void onClickDefence()
    {
        Transform streTrans = transform.Find("Panel/bottom/stratege");
        var _silder = streTrans.GetComponentInChildren<Slider>();
        _silder.value = _silder.minValue;
    }

    /// <summary>
    /// Checks in order: already used this match (with a hint), an attempt already pending in the
    /// simulator, a finished match or a stopped simulator (all silent), and no stored or awarded
    /// attempt (with a hint). Only then does it ask for confirmation.
    /// </summary>
    public void onClickGoalAttempt()
    {
        if (_goalAttemptClicked)
        {
            GameHint.create(LM.getText("haveUsedGoalAttempt"), Color.red);
            return;
        }

        if (MatchSimulator.instance.goalAttempt)
        {
            return;
        }

        MatchEventVO mvVO = MatchSimulator.instance.currentMatchEvent;
        if (mvVO != null && mvVO.isEndEvent)
        {
            return;
        }

        if (!_simulator.isRunning)
        {
            return;
        }

        LeagueStatusVO lsVO = CookieForLeague.currentLeagueData;
        if (lsVO.goalAttempt <= 0 && !MatchSimulator.instance.awardGoalAttempt)
        {
            GameHint.create(LM.getText("noGoalAttempt"), Color.red);
            return;
        }

        ConfirmUseGoalAttemptView.create(()=> {
            confirmUseGoalAttempt();
        });
    }

    /// <summary>
    /// Repeats the end and running checks because the match state can change while the confirmation
    /// dialog is open.
    /// </summary>
    void confirmUseGoalAttempt()
    {
        MatchEventVO mvVO = MatchSimulator.instance.currentMatchEvent;
        if (mvVO != null && mvVO.isEndEvent)
        {
            return;
        }

        if (!_simulator.isRunning)
        {
            return;
        }

        // Sets the simulator flag and the local flag together; refreshGoalAttemptNum relies on the
        // local flag to subtract the spent attempt.
        MatchSimulator.instance.goalAttempt = true;
        _goalAttemptClicked = true;
        refreshGoalAttemptNum();
        goalAttemptBtn.transform.Find("bg").gameObject.SetActive(true);
        SoundManager.playSound(SoundManager.instance.btnClick);

    }

    /// <summary>
    /// Hides the highlight, greys the icon and flies a copy to targetPos over 0.65 s with InSine
    /// easing. When the flight ends it invokes onFlyCompleteCallBack, if one is given.
    /// </summary>
    public void onUseGoalAttempt(Vector3 targetPos, System.Action onFlyCompleteCallBack)
    {
        goalAttemptBtn.transform.Find("bg").gameObject.SetActive(false);
        goalAttemptBtn.transform.Find("Image").GetComponent<Image>().color = Color.gray;
        goalAttemptBtn.transform.Find("flyIcon").gameObject.SetActive(true);
        goalAttemptBtn.transform.Find("flyIcon").DOMove(targetPos, 0.65f).OnComplete(() =>
        {
            if (onFlyCompleteCallBack != null)
            {
                onFlyCompleteCallBack();
            }
        }).SetEase(Ease.InSine);

        SoundManager.playSound(SoundManager.instance.goalAttemptFly);
    }

    /// <summary>
    /// Shows the stored count adjusted for this match without changing the stored value. With 3
    /// stored, one used and one awarded, the label reads 3; with 0 stored and one awarded, it reads
    /// 1.
    /// </summary>
    void refreshGoalAttemptNum()
    {

        LeagueStatusVO lsVO = CookieForLeague.currentLeagueData;
        int attempts = lsVO.goalAttempt;
        if (_goalAttemptClicked)
        {
            attempts--;
        }

        if (MatchSimulator.instance.awardGoalAttempt)
        {
            attempts++;
        }

        goalAttemptBtn.GetComponentInChildren<Text>().text = attempts.ToString();
    }

    /// <summary>
    /// Undoes Start's scene subscription and banner display when the view is destroyed.
    /// </summary>
    void OnDestroy()
    {
        SceneManager.sceneLoaded -= onSceneLoaded;

        if (ADManager.instance != null)
        {
            ADManager.instance.bannerVisible = false;
        }

    }
}
