/*
 * Plays one half of a league match minute by minute on a coroutine and tallies the score and
 * player statistics into a MatchResult. startMatch records the teams and creates the result, then
 * begin starts tick, which asks the MatchEventManager on the same GameObject for an event each
 * minute and plays it through addMatchEvent. Events without player control get their outcome from
 * calIsGoal and a chain of display steps. Player-controlled events for my team load the kick
 * scene, and play pauses until onPlayerOprateDone clears _isWaitingPlayerOperate and the kick
 * scene is gone. Display happens through SendMessage to the same GameObject, with waits scaled by
 * timeScale, and startSecondHalf restarts the clock for the second half.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class MatchSimulator : MonoBehaviour {
	/// <summary>
	/// Passed to DifficultyUtil to scale the opponent's attack and defence, the allowed goal lead
	/// and the far-shot limit; startMatch overwrites it.
	/// </summary>
	public int difficulty = 1;
	/// <summary>
	/// ATTACK raises my team's attack 1.5x and halves its defence, DEFENSE does the reverse; ATTACK
	/// also allows random extra player chances in tick.
	/// </summary>
	public StrategeEnum stratege = StrategeEnum.MEDIUM;
	/// <summary>
	/// Multiplies the wait per simulated minute and half of each event's display time; startMatch
	/// resets it to 0.5.
	/// </summary>
	public float timeScale = 0.5f;
   	private MatchEventManager _eventManager;
   	private float _eventShowTime = 1.2f;
    /// <summary>
    /// Real seconds per simulated minute before timeScale; at the default 0.5 scale a minute lasts
    /// 0.15 s.
    /// </summary>
    private float oneMinutesTime = 0.3f;
    /// <summary>
    /// Minutes in one half, also added to second-half minutes to get the match-wide minute.
    /// </summary>
    private int _totalTime = 45;
    private bool _isFirstHalf = true;
    private static MatchSimulator _instance;
    public MatchResult result;
    public bool shownBullEye;
    private bool _goalAttempt;
    /// <summary>
    /// Every event played by addMatchEvent, in order; calIsGoal inspects the last two entries.
    /// </summary>
    private List<MatchEventVO> passedEventList = new List<MatchEventVO>();

    /// <summary>
    /// Stores a replay stamped with the match-wide minute (minute 10 of the second half becomes
    /// 55). A miss takes precedence over a goal and a goal over an assist, so isMiss and isGoal
    /// both true give status 0.
    /// </summary>
    public void addReplay (ReplayData data, bool isGoal, bool isMiss, bool isAssit) {
        LeagueReplayData vo = new LeagueReplayData();
        vo.replay = data;
        data.time = _isFirstHalf ? _currentTime : _currentTime + _totalTime;
        if (isMiss) {
            vo.status = 0;
        }
        else if (isGoal) {
            vo.status = 1;
        }
        else {
            vo.status = 2;
        }
        replays.Add(vo);
    }
    public List<LeagueReplayData> replays = new List<LeagueReplayData>();

	/// <summary>
	/// Keeps the first instance as the singleton and destroys the GameObject of any later one; the
	/// MatchEventManager must sit on the same GameObject because startMatch uses it without a null
	/// check.
	/// </summary>
	void Awake () {
		if (_instance != null) {
            Destroy(gameObject);
            return;
		}
        _instance = this;
        _eventManager = GetComponent<MatchEventManager>();
	}
	
	void Start () {
		
	}
	
	
	public static MatchSimulator instance {
        get {
            return _instance;
        }
    }
     
    /// <summary>
    /// Once true it cannot go back: assigning false after that only logs a warning. Reading or
    /// writing needs result, which startMatch creates.
    /// </summary>
    public bool awardGoalAttempt {
        get {
            return result.awardGoalAttempt;
        } set {
            if (result.awardGoalAttempt && value == false) {
                Debug.LogWarning("awardGoalAttempt 不能被再次设为false");
                return;
            }
            result.awardGoalAttempt = value;
        }
    }
     
    /// <summary>
    /// Any assignment made while the field is still false schedules a goal-attempt event through
    /// addGoalAttempt, whatever the new value; later assignments while true schedule nothing.
    /// </summary>
    public bool goalAttempt {
        get {
            return _goalAttempt;
        } set {
            if (_goalAttempt == false) {
                addGoalAttempt();
            }
            _goalAttempt = value;
        }
    }
	private int _myTeam;
    private int _enemeyTeam;
    /// <summary>
    /// A ConferenceBuffEnum value that calIsGoal applies once and then resets to NONE.
    /// </summary>
    public int buff = 0;
    public int myTeam {
        get {
            return _myTeam;
        }
    }
    public int enemeyTeam {
        get {
            return _enemeyTeam;
        }
    }
    private int _team1;
    private int _team2;
	private bool _isRunning;
    private int _currentTime;
    /// <summary>
    /// Caps for the extra chances in tick: at most 3 from the ATTACK strategy and 2 from
    /// leadership; _playerControlTimes counts player-controlled events that are not goal attempts.
    /// </summary>
    private int _playerChanceOfAttackStratege = 0;
    private int _playerChanceOfLeadership = 0;
    private int _playerControlTimes = 0;
    public int team1 {
        get {
            return _team1;
        }
    }
    public int team2 {
        get {
            return _team2;
        }
    }
	/// <summary>
	/// myTeam must be team1 or team2; otherwise it warns and returns before result exists and
	/// before the clock starts, so nothing runs. Events are initialised before result is created
	/// and tick begins.
	/// </summary>
	public void startMatch (int team1, int team2, int myTeam, int difficulty, int buff) {
        _team1 = team1;
        _team2 = team2;
        this.buff = buff;
        this.difficulty = difficulty;
        timeScale = 0.5f;
        _myTeam = myTeam;
		if (team1 != myTeam && team2 != myTeam) {
            Debug.LogWarning("cant simulate match without my team " + _myTeam);
            return;
		}
        _enemeyTeam = team1 == myTeam ? team2 : team1;
        _eventManager.initEvents(myTeam, enemeyTeam, team1, team2, this.buff);
        result = new MatchResult();
        result.team1 = _team1;
        result.team2 = _team2;
        begin();
	}
    /// <summary>
    /// Each half restarts the clock at minute 0, so event times are relative to the half.
    /// </summary>
    private void begin () {
        _isRunning = true;
        _currentTime = 0;
        StartCoroutine(tick());
	}
     
    public bool isRunning {
        get {
            return _isRunning;
        }
    }
     
    /// <summary>
    /// Schedules the goal attempt at the next minute but never before minute 2: at minute 0 it
    /// lands on 2, at minute 30 on 31. tick then plays it when the clock reaches that minute.
    /// </summary>
    public void addGoalAttempt () {
        int t = Mathf.Max(2, _currentTime + 1);
        _eventManager.addGoalAttempEvent(t, _isFirstHalf);
    }
    /// <summary>
    /// Half of the base time is fixed and half is scaled: with timeScale 0.5 it is 0.6 + 0.3 = 0.9
    /// s, with timeScale 1 it is the full 1.2 s.
    /// </summary>
    private float eventShowTime {
        get {
            return _eventShowTime * 0.5f + timeScale * _eventShowTime * 0.5f;
        }
    }
    public bool isFirstHalf {
        get {
            return _isFirstHalf;
        }
    }
    /// <summary>
    /// After a 1 s lead-in, each loop pass advances one minute. The clock does not move while an
    /// event plays, because the loop yields on addMatchEvent.
    /// </summary>
    private IEnumerator tick () {
        yield return new WaitForSeconds(1);
        while (true) {
            _currentTime ++;
            
            MatchEventVO vo = _eventManager.getMatchEventByTime(_currentTime, _isFirstHalf);
            // Past minute 53 any event is replaced by the end event, so a half without an earlier
            // end event finishes at minute 54.
            if (_currentTime > _totalTime + 8) {
                vo = _eventManager.getEndEvent(_currentTime, isFirstHalf);
            }
            if (vo != null) {
                yield return StartCoroutine(addMatchEvent(vo));
                //如果已经到了45分钟。则结束
                if (vo.isGoalAttempt) {
                    result.useGoalAttempt = true;
                }
                // An end event stops this coroutine; the second half only runs once
                // startSecondHalf is called.
                if (vo.isEndEvent) {
                    _isRunning = false;
                    
                    yield break;
                }
            } else {
                int fullTime = _isFirstHalf ? _currentTime : _currentTime + _totalTime;
                // Random.Range with ints excludes 100, so the draw is 1..99 and the chance is 2 in
                // 99 per empty minute. The new chance is added at the current minute and read back
                // immediately so it plays in the same minute.
                if (stratege == StrategeEnum.ATTACK && Random.Range(1, 100) <= 2 && _playerChanceOfAttackStratege < 3) {
                    Debug.LogWarning("give player a chance as ATTACK stratege !");
                    _playerChanceOfAttackStratege ++;
                    _eventManager.addPlayerChance(_currentTime, _isFirstHalf);
                    vo = _eventManager.getMatchEventByTime(_currentTime, _isFirstHalf);
                    yield return StartCoroutine(addMatchEvent(vo));
                } else if (Random.Range(0f, 1f) < SKillDataUtil.leadershipRatio && _playerChanceOfLeadership < 2 && _playerChanceOfAttackStratege < 3) {
                    // Leadership chances are capped at 2 and also stop once the ATTACK strategy
                    // has given all 3 of its chances.
                    Debug.LogWarning("give player a chance by leadership !");
                    _playerChanceOfLeadership ++;
                    _eventManager.addPlayerChance(_currentTime, _isFirstHalf);
                    vo = _eventManager.getMatchEventByTime(_currentTime, _isFirstHalf);
                    yield return StartCoroutine(addMatchEvent(vo));
                }
            }
            yield return new WaitForSeconds(oneMinutesTime * timeScale);
        }
    }
    
	/// <summary>
	/// Jumps to the second half at minute 45 and stops every coroutine, including any display wait
	/// or wait for a kick; no end event is shown.
	/// </summary>
	public void forceEnd () {
        _isFirstHalf = false;
        _currentTime = _totalTime;
        StopAllCoroutines();
        _isRunning = false;
        _isWaitingPlayerOperate = false;
	}

    public float currentTime {
        get {
            return _currentTime;
        }
    }
	/// <summary>
	/// Re-queried on every access at the current minute; this returns the event being played
	/// because the clock is held while addMatchEvent runs.
	/// </summary>
	public MatchEventVO currentMatchEvent {
        get {
            return _eventManager.getMatchEventByTime(_currentTime, isFirstHalf);
        }
    }
    /// <summary>
    /// The outcome is decided before any display. calIsGoal returns false for player, goal-attempt,
    /// start and end events, so their isGoal is set later by onPlayerOprateDone or stays false.
    /// </summary>
    private IEnumerator addMatchEvent (MatchEventVO vo) {
    	vo.isGoal = calIsGoal(vo);
        yield return null;
    	if (vo.isEndEvent) {
            yield return StartCoroutine(showEndEvent(vo));
    	}else if (vo.isStartEvent) {
            yield return StartCoroutine(showMatchStartEvent(vo));
    	} else if (vo.attackTeam == _myTeam && vo.playerTrigger) {
            // Goal attempts skip the attack display and go straight to the pre-shoot step.
            if (vo.isGoalAttempt == false) {
                yield return StartCoroutine(showAttackEvent(vo));
            }
            yield return StartCoroutine(showPreShootEvent(vo));
            // Must be true before the wait starts polling, or waitForPlayerOprate would see it
            // cleared outside the kick scene and book the result before the player kicks.
            _isWaitingPlayerOperate = true;
            goKickScene(vo);
            yield return StartCoroutine(waitForPlayerOprate(vo));
    		
    	} else {
            
            yield return StartCoroutine(showAttackEvent(vo));
            yield return StartCoroutine(showPreShootEvent(vo));
            yield return StartCoroutine(showShootEvent(vo));
            yield return StartCoroutine(showGoalEvent(vo));
            yield return StartCoroutine(showShootResultEvent(vo));
    	}
        if (vo != null) {
            passedEventList.Add(vo);
        }
        yield return null;
    }
    /// <summary>
    /// Notifies listeners, then builds a kick level whose type follows the event's action. The
    /// level disallows further far shots once farShotNum reaches the difficulty's maximum.
    /// </summary>
    private void goKickScene (MatchEventVO vo) {
        SendMessage("onGoKickScene", SendMessageOptions.DontRequireReceiver);
        LeagueLevelManager.generate(vo.action == PlayerActionEnum.FREEKICK, vo.action == PlayerActionEnum.PENALTY, vo.action == PlayerActionEnum.CORNOR, difficulty, farShotNum >= DifficultyUtil.getMaxFarShotNum(difficulty), vo.isGoalAttempt, -1);
        LevelData data = LeagueLevelManager.getLevelData();
        // A ball at z 0.55 or more with no teammates on the level counts as a far shot toward that
        // limit.
        if (data.ballPos.z >= 0.55f && data.friends.Count == 0) {
            farShotNum ++;
        }
        new StartLeagueKickCommand().excute();

    }
    private int farShotNum = 0;
    private int usedPlayerMiss = 0;
    /// <summary>
    /// Polls every 0.05 s and leaves only when the player result has arrived and the active scene
    /// is no longer KickScene. It then books and shows the goal and result.
    /// </summary>
    private IEnumerator waitForPlayerOprate (MatchEventVO vo) {
        while (true) {
            yield return new WaitForSeconds(0.05f);
            if (_isWaitingPlayerOperate == false) {
                // 等踢课走完。
                if (SceneManager.GetActiveScene().name != kickScene) {
                    yield return null;
                    yield return StartCoroutine(showGoalEvent(vo));
                    yield return StartCoroutine(showShootResultEvent(vo));
                    yield break;
                }
            }
        }
    }
	private bool _isWaitingPlayerOperate = false;
    private string kickScene = "KickScene";
    /// <summary>
    /// Receives the kick result. An assist also counts as a goal for the event and clears
    /// playerTrigger. For example, an assist by my team is then booked by showGoalEvent as a team
    /// goal plus one assist, not as a player goal.
    /// </summary>
    public void onPlayerOprateDone (PlayerControlResultVO res) {
        if (currentMatchEvent.isGoalAttempt == false) {
            _playerControlTimes ++;
        }
        currentMatchEvent.isGoal = ( res.isGoal || res.isAssist);
        currentMatchEvent.isAssist = res.isAssist;
        if (res.isAssist) {
            currentMatchEvent.playerTrigger = false;
        }
        _isWaitingPlayerOperate = false;

    }
    private IEnumerator showAttackEvent (MatchEventVO vo) {
        // SendMessage reaches components on this GameObject; a missing receiver is not an error.
        SendMessage("handleAttackEvent", vo, SendMessageOptions.DontRequireReceiver);
        yield return new WaitForSeconds(eventShowTime);
    }
    private IEnumerator showPreShootEvent (MatchEventVO vo) {
        SendMessage("handlePreShootEvent", vo, SendMessageOptions.DontRequireReceiver);
        // Goal attempts hold the pre-shoot display for a fixed 2.2 s, whatever timeScale is.
        if (vo.isGoalAttempt) {
            yield return new WaitForSeconds(2.2f);
        } else {
            yield return new WaitForSeconds(eventShowTime);
        }
    }
    
    private IEnumerator showShootEvent (MatchEventVO vo) {
        SendMessage("handleShootEvent", vo, SendMessageOptions.DontRequireReceiver);
        yield return new WaitForSeconds(1f);
    }
    /// <summary>
    /// Books the event into result before the goal display, so a goal counts even if the display is
    /// cut short.
    /// </summary>
    private IEnumerator showGoalEvent (MatchEventVO vo) {


        if (vo.isGoal) {
            if (vo.playerTrigger && vo.attackTeam == _myTeam) {
                result.playerGoals ++;
                // Scores are read before this goal is added, so the goal counts as key only if my
                // team was level or behind before it. For example, at 1-1 in minute 46 of the
                // second half it counts.
                if (_currentTime >= _totalTime && _isFirstHalf == false && myTeamGoals <= opponentTeamGoals) {
                    result.keyGoal ++;
                }
                if (vo.attackTeam == _team1) {
                    result.team1Goals += 1;
                } else {
                    result.team2Goals += 1;
                }
                if (vo.action == PlayerActionEnum.FREEKICK) {
                    result.freeKickGoal ++;
                }
            } else {
                if (vo.attackTeam == _team1) {
                    // Team1's scorer is drawn at random from its attack players; team2 uses
                    // shootPlayerDex as it stands on the event.
                    vo.shootPlayerDex = Random.Range(0, TeamsConfigProxy.instance.getTeamVOByID(vo.attackTeam).attackPlayers.Count);
                    result.team1GoalPlayers.Add(vo.shootPlayerDex);
                    result.team1Goals += 1;
                } else {
                    result.team2GoalPlayers.Add(vo.shootPlayerDex);
                    result.team2Goals += 1;
                }
            }
            // Every non-assist goal, including the player's own, may record an AI assist for the
            // scoring team.
            if (vo.isAssist == false) {
                recordAIAssist(vo.attackTeam);;
            }
            if (vo.playerTrigger == false && vo.isAssist == false && vo.attackTeam == _myTeam) {
                result.teamateGoals ++;
            }
        } else if (vo.playerTrigger && vo.attackTeam == _myTeam) {
            result.playerMiss ++;
            if (vo.action == PlayerActionEnum.FREEKICK) {
                result.freeKickMiss ++;
            }
        }
        if (vo.attackTeam == _myTeam && vo.isAssist) {
            result.assist ++;
        }
        yield return null;
        if (vo.isGoal) {
            SendMessage("handleGoalEvent", vo, SendMessageOptions.DontRequireReceiver);
            yield return new WaitForSeconds(2);
        }
    }
    /// <summary>
    /// Free kicks never get an assist; otherwise there is a 55% chance of one. Half of those go to
    /// index 0, and the rest go to a random index among the middle players.
    /// </summary>
    private void recordAIAssist (int team) {
        if (currentMatchEvent.action == PlayerActionEnum.FREEKICK) {
            return;
        }
        if (Random.Range(0f, 1f) <= 0.45f) {
            return;
        }
        int index = Random.Range(0, TeamsConfigProxy.instance.getTeamVOByID(team).middlePlayers.Count);
        if (Random.Range(0f, 1f) <= 0.5f) {
            index = 0;
        }
        if (team == _team1) {
            result.team1AssitsPlayers.Add(index);
        } else {
            result.team2AssitsPlayers.Add(index);
        }
    }
    private IEnumerator showShootResultEvent (MatchEventVO vo) {
        SendMessage("handleShootResultEvent", vo, SendMessageOptions.DontRequireReceiver);
        yield return new WaitForSeconds(eventShowTime);
    }
    /// <summary>
    /// The message name depends on the half the end event closes.
    /// </summary>
    private IEnumerator showEndEvent (MatchEventVO vo) {
        if (_isFirstHalf) {
            SendMessage("hanldeFirstHalfEndEvent", vo, SendMessageOptions.DontRequireReceiver);
            yield return new WaitForSeconds(eventShowTime);
        } else {
            SendMessage("hanldeSecondHalfEndEvent", vo, SendMessageOptions.DontRequireReceiver);
            yield return new WaitForSeconds(eventShowTime);
        }
    }
    private IEnumerator showMatchStartEvent (MatchEventVO vo) {
        SendMessage("handleMatchStartEvent", vo, SendMessageOptions.DontRequireReceiver);
        yield return new WaitForSeconds(1.1f);
    }

    /// <summary>
    /// rate is the chance of no goal: a goal happens when a draw from 0.001 to 0.999 is at least
    /// rate, so rate 1 blocks any goal unless the ATTACK buff overturns the miss. For example,
    /// defence 60 against attack 84 gives rate 0.417, about a 58% goal chance.
    /// </summary>
    private bool calIsGoal (MatchEventVO vo) {
        if (vo.playerTrigger || vo.isGoalAttempt || vo.isStartEvent || vo.isEndEvent) {
            return false;
        }
        int attackTeam = vo.attackTeam;
        int defenceTeam = vo.attackTeam == team1 ? team2 : team1;
        float defence = getDefence(defenceTeam);
        float attack = getAttack(attackTeam);
        
        float rate = defence / (defence + attack);
        if (vo.action == PlayerActionEnum.PENALTY) {
            // Penalties ignore team strength: rate 0.2 gives about an 80% goal chance.
            rate = 0.2f;
        }
        
        // The opponent stops scoring when its lead reaches the difficulty's maximum, or after two
        // straight opponent goals among at least three played events.
        if (vo.attackTeam != myTeam) {
            int oldOpponentTeamGoals = opponentTeamGoals;
            int oldMyTeamGoals = myTeamGoals;
            if (opponentTeamGoals > myTeamGoals) {
                int enemeyMaxGoals = DifficultyUtil.getEnemeyMaxGoals(difficulty);
                if (opponentTeamGoals - myTeamGoals >= enemeyMaxGoals) {
                    rate = 1;
                }
            }
            // For example, with 3 player chances, no teammate goals and no player misses, the
            // opponent can score at most 2 goals this way.
            if (opponentTeamGoals - result.playerMiss >= _eventManager.getPlayerChanceNum() + result.teamateGoals - 1) { // 每次玩家机会-1，缓冲一次
                rate = 1;
            }
            if (passedEventList.Count >= 3) {
                MatchEventVO lastVO = passedEventList[passedEventList.Count - 1];
                MatchEventVO lastButOneVO = passedEventList[passedEventList.Count - 2];
                if (lastVO != null && lastVO.isGoal && lastVO.attackTeam != myTeam 
                    && lastButOneVO != null && lastButOneVO.isGoal && lastButOneVO.attackTeam != myTeam) {
                    rate = 1;
                }
            }
            
        }
        // For my team, each goal of lead raises rate by a third: rate 0.4 at a one-goal lead
        // becomes 0.533, and a three-goal lead doubles it.
        if (vo.attackTeam == myTeam) {
            if (myTeamGoals > opponentTeamGoals) {
                rate *= (1 + (myTeamGoals - opponentTeamGoals) / 3f);
            }
            // Once teammates have scored 2, AI-decided attacks by my team no longer score.
            if (result.teamateGoals >= 2) {
                rate = 1;
            }
        }
        bool isGoal = false;
        if (Random.Range(0.001f, 0.999f) >= rate) {
            isGoal = true;
        }
        //buff:3 玩家开启球权
        if ( buff == ConferenceBuffEnum.ATTACK && vo.attackTeam == myTeam && isGoal == false) {
            // The buff turns an AI miss by my team into a goal 30% of the time and is spent on its
            // first use.
            if (Random.Range(0f, 1f) <= 0.3f) {
                isGoal = true;
            }
            buff = ConferenceBuffEnum.NONE;
        }
        //buff:2 玩家封锁球权
        if ( buff == ConferenceBuffEnum.DEFENCE && vo.attackTeam != myTeam && isGoal == true) {
            // The buff cancels an opponent goal 30% of the time and is spent on its first use.
            if (Random.Range(0f, 1f) <= 0.3f) {
                isGoal = false;
            }
            buff = ConferenceBuffEnum.NONE;
        }
        return isGoal;
    }
    /// <summary>
    /// Which side is mine is decided by comparing result.team1 with myTeam, so result must exist.
    /// </summary>
    public int myTeamGoals {
        get {
            return result.team1 == myTeam ? result.team1Goals : result.team2Goals;
        }
    }
     
    public int opponentTeamGoals {
        get {
            return result.team1 == myTeam ? result.team2Goals : result.team1Goals;
        }
    }
     
    
    /// <summary>
    /// My team's defence is floored at 65 before the strategy applies: base 50 becomes 65, then
    /// 32.5 under ATTACK. The opponent is scaled only by difficulty.
    /// </summary>
    private float getDefence (int team) {
        float defence = TeamsConfigProxy.instance.getTeamVOByID(team).defence;
        if (team == myTeam && defence < 65) {
            defence = 65;
        }
        if (team == _myTeam) {
            if (stratege == StrategeEnum.ATTACK) {
                defence*= 0.5f;
            } else if (stratege == StrategeEnum.DEFENSE) {
                defence *= 1.5f;
            }
        } else {
            defence *= DifficultyUtil.getDefenceRatio(difficulty);
            //防守值根据难度调整
        }
        return defence;
    }
    /// <summary>
    /// Same floor of 65 for my team; every team's attack is then cut by 0.7, so a base of 65 under
    /// MEDIUM ends at 45.5.
    /// </summary>
    private float getAttack (int team) {
        float attack= TeamsConfigProxy.instance.getTeamVOByID(team).attack;
        if (team == myTeam && attack < 65) {
            attack = 65;
        }
        if (team != _myTeam) {
            attack *= DifficultyUtil.getAttackRatio(difficulty);
            //攻击值根据难度调整
        } else {
            if (stratege == StrategeEnum.ATTACK) {
                attack *= 1.5f;
            } else if (stratege == StrategeEnum.DEFENSE) {
                attack *= 0.5f;
            }
        }
        attack *= 0.7f;
        return attack;
    }
    /// <summary>
    /// Only the half flag changes. The score, the passed events and the chance counters carry over
    /// into the second half.
    /// </summary>
    public void startSecondHalf () {
        _isFirstHalf = false;
        begin();
    }

    /// <summary>
    /// Frees the singleton slot only if this object holds it, so a destroyed duplicate leaves the
    /// live instance in place.
    /// </summary>
    void OnDestroy () {
        if (_instance == this) {
            _instance = null;
        }
    }
}


/// <summary>
/// One scheduled match moment. time counts minutes within its half.
/// </summary>
public class MatchEventVO {
	public bool needIngore = false;
    public int time;
	public int attackTeam;
	public bool playerTrigger;  //将会触发小游戏
	public PlayerActionEnum action;
	public bool isEndEvent;
    public bool isStartEvent;
    public bool isGoal;
    public bool isAssist;
    public int shootPlayerDex;
    public bool isFirstHalf;
    
    /// <summary>
    /// Whichever of homeTeam and awayTeam is not attacking; an attackTeam matching neither yields
    /// homeTeam.
    /// </summary>
    public int defenceTeam {
        get {
            return attackTeam == homeTeam ?  awayTeam : homeTeam;
        }
    }

    /// <summary>
    /// For example, time 10 in the second half gives 55.
    /// </summary>
    public int fullTime {
        get {
            if (!isFirstHalf) {
                return 45 + time;
            } else {
                return time;
            }
        }
    }
    public int homeTeam;
    public int awayTeam;
    public bool isGoalAttempt;
	/// <summary>
	/// Rolls a default action: under 2 is a penalty (2%), under 15 a free kick (13%), otherwise a
	/// normal play (85%).
	/// </summary>
	public MatchEventVO () {
        float roll = UnityEngine.Random.Range(0f, 100f);
        if (roll < 2) {
            action = PlayerActionEnum.PENALTY;
        } else if (roll < 15) {
            action = PlayerActionEnum.FREEKICK;
        } else {
            action = PlayerActionEnum.NORMAL;
        }
	}
	
}
/// <summary>
/// Result of the kick scene passed to onPlayerOprateDone.
/// </summary>
public class PlayerControlResultVO {
    public bool isGoal;
    public bool isAssist;
    public PlayerControlResultVO () {}
    public PlayerControlResultVO (bool goal, bool assist) {
        isGoal = goal;
        isAssist = assist;
    }
}
public class LeagueReplayData {
    public ReplayData replay;
    public string playerName;
    /*
     0 miss
     1 goal
     2 assist
     */
    public int status;
}
