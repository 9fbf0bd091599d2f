/*
 * A bullseye target hit by the ball after the shot. Path rings (canbeHitWhenNotGoal) score at
 * once: they add to goalNum, destroy their parent and show a "+n" count with a pitch that falls as
 * more are hit. Other targets only mark hitBullEye on forward contact and pay out in LateUpdate
 * once a goal is flagged, giving an extra life and a rated effect in academy mode or a
 * goal-attempt award in league mode.
 */
using UnityEngine;

public class BullEye : MonoBehaviour {
	// Use this for initialization
	void Start () {
        _ball = GameObject.FindGameObjectWithTag("ball").gameObject;
        _startGoalNum = GameSession.goalNum;
	}
	void OnTriggerEnter(Collider other){
		if (GameSession.instance == null || !GameSession.instance.shooted)
        {return;
        }

        if (other.gameObject.tag != "ball" || GameSession.instance.isLose)
        {
            return;
        }
        if (canbeHitWhenNotGoal)
        {
            GameSession.goalNum += 1;
            Destroy(transform.parent.gameObject);
            showEffect();
            // n counts goals since this target started; the pitch is 0.8 + (1 - n/30)*0.2, so n =
            // 6 gives 0.96, and past 30 the pitch drops below 0.8.
            int scoreIc = GameSession.goalNum - _startGoalNum;
            SoundManager.playSound(SoundManager.instance.hitBullEye, 0, 1, 0.8f + (1 - scoreIc / 30f) * 0.2f);
            GameObject g = Instantiate(lifeAddEffectPrefab);
            g.transform.position = transform.position;
            g.GetComponent<TextMesh>().text = "+" + scoreIc;
        }
        else
        {
            // Only the first hit per shot counts, and only while the ball moves toward +z.
            if (!GameSession.instance.hitBullEye && Vector3.Dot(Vector3.forward, _ball.GetComponent<Rigidbody>().velocity) > 0)
            {
                GameSession.instance.hitBullEye = true;
                GameSession.goalNum += 1;
            }
        }
        
	}

    private int _startGoalNum;

    private GameObject _ball;

	// Update is called once per frame
	void LateUpdate () {
		// Pays out once: showEffect sets shownEffect and the parent is destroyed.
		bool awardDue = GameSession.instance.isGoal 
            && GameSession.instance.hitBullEye && !shownEffect && !canbeHitWhenNotGoal;
		if(!awardDue)return;
        if (GameSession.mode == GameMode.ACADEMY)
        {
            GameSession.instance.life += 1;
            GameSession.hitBullEyeNum++;

            showRateEffect(getRateEffectName());
        }
        else if (GameSession.mode == GameMode.LEAGUE)
        {
            if (MatchSimulator.instance != null)
            {
                MatchSimulator.instance.awardGoalAttempt = true;
            }
        }
        

        Destroy(transform.parent.gameObject);
		showEffect();

		SoundManager.playSound(SoundManager.instance.hitBullEye, 0, 1, 1);
        SoundManager.playSound(SoundManager.instance.perfect, 0, 1, 1);
	}
    private string[] effectNames = new string[]{"GreatEffect","GeniusEffect","AmazingEffect","CrazyEffect","FantasticEffect","EpicEffect","WorldballEffect"};
    void showRateEffect(string name)
    {
        GameObject prefab = Resources.Load<GameObject>("prefabs/" + name);
        GameObject g = Instantiate(prefab);
        g.transform.position = Vector3.zero;
    }
    string getRateEffectName()
    {
        LevelData data = LevelManager.instance.getDataByLevel(GameSession.level);
        bool swerve = true;
        // Random.Range with ints excludes the upper bound. Tier 5-6 needs every flag plus height
        // 3, tier 3-4 needs distance above 0.36, a wall and height 2 or more, and everything else
        // gets 0-2.
        bool noY = Mathf.Abs(GameSession.instance.touchPoint.x) > 0.35f;
        bool hasTime =   data.ballComeTime>0;
        bool windy = data.wind>0;
        bool hasDis = data.ballPos.z > 0.36f;
        bool highDis = data.ballPos.z > 0.5f;
        bool hasWall = (data.playerWallNum > 3 || data.enemeys.Count>0);
        bool nearKeeper = data.keeperDis <= 2.5f;
        
        if (swerve && noY && hasTime && highDis && hasWall
            && nearKeeper && height == 3)
        {
            return effectNames[Random.Range(5, 7)];
        }
        if (swerve && hasDis && hasWall && height >=2 ) {
            return effectNames[Random.Range(3, 5)];
        }
        return effectNames[Random.Range(0,3)];

    }
	void showEffect(){
		GameObject g = Instantiate(hitEffect);
		g.transform.position = transform.position;
		g.transform.localRotation = transform.parent.localRotation;
		// The effect is removed after 2.5 s, and shownEffect blocks a repeat payout.
		Destroy(g,2.5f);
		shownEffect = true;
	}
	public bool canbeHitWhenNotGoal;
	bool shownEffect = false;
	public GameObject hitEffect;
    public GameObject lifeAddEffectPrefab;
    public int height = 1;
}
