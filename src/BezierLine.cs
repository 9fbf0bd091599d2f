/*
 * Outside replays, waits a frame, shows a bullseye tutorial once per install, and then, if the
 * level allows, lays a curved trail of bullseye rings from the ball to a random target, one every
 * 0.03 s. Each ring placed is counted in _ringNum. Update shows a perfect effect once, when a goal
 * is flagged and goalNum has grown by at least the ring count plus one since Start.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class BezierLine : MonoBehaviour {
	public GameObject ball;
	public GameObject bullEyePrefab;
	public List<Transform> posArr;
	// Use this for initialization

    private int _orgGoalNum = 0;
    private bool _shownEffect = false;

	void Start () {
		if(GameSession.isReplay){
			enabled = false;
			return;
		}
		StartCoroutine(showLine());
        _orgGoalNum = GameSession.goalNum;
	}

	IEnumerator showLine(){
		yield return new WaitForEndOfFrame();

        if (GameSession.showBezier && !PlayerPrefs.HasKey(bullEyeAwardTuto))
        {
            BullEyeIntroView.create();
            PlayerPrefs.SetInt(bullEyeAwardTuto, 1);
        }

        yield return new WaitForSeconds(0.1f);

        // This check runs after the tutorial, so the popup can appear even in levels that show no
        // rings.
        if (!LevelManager.instance.getDataByLevel(GameSession.level).showBezier)
        {
            enabled = false;
            yield break;
        }
		Vector3 p1 = ball.transform.position;
		Vector3 p2 = posArr[Random.Range(0,posArr.Count)].position;
		// The control offset grows x by a third, grows y by a further 1.25 times, and shrinks z by
		// a quarter; for example, (3,2,20) becomes (4,4.5,15).
		Vector3 d = p2 - p1;
		d.x += d.x / 3f;
		d.y += d.y / 0.8f;
		d.z -= d.z / 4f;
		Bezier b = new Bezier(p1,d,Vector3.zero,p2);
		float dis = Vector3.Distance(p1,p2);
		// One slot per 2 units of distance; the loop places slots-2 rings, so 20 units give 10
		// slots and 8 rings, and under 6 units none are placed.
		int slots = (int)(dis/2f);

        Vector3 preP = p1;
        for (int i = 1; i < slots-1; i++){
			Vector3 pos = b.GetPointAtTime(i*1f/slots);
			GameObject g = Instantiate(bullEyePrefab);
			g.transform.position = pos;
			g.GetComponentInChildren<BullEye>().canbeHitWhenNotGoal = true;
			Vector3 f = pos - preP;
			f.y = 0;
			// Rings face the horizontal direction of travel from the previous point.
			Quaternion q = Quaternion.LookRotation(f); 
			g.transform.localRotation = q;
			// Scale is 3*(slots-i)/slots + 1; with 10 slots the first ring is 3.7 and the last
			// (i=8) is 1.6.
			g.transform.localScale = Vector3.one * 3 * (1.0f*(slots - i) / slots) + Vector3.one;
			preP = pos;
			yield return new WaitForSeconds(0.03f);
			_ringNum += 1;
		}
        // showBezier is cleared only after every ring is placed.
        GameSession.showBezier = false;
	}

	// Update is called once per frame
	void Update () {
        // Every path ring plus the goal's own ring count must be hit, hence _ringNum + 1 goals since
        // start.
        if (GameSession.instance.isGoal && !_shownEffect && GameSession.goalNum - _orgGoalNum >= _ringNum + 1)
        {
            GameObject prefab = Resources.Load<GameObject>("prefabs/PerfectEffect");
            GameObject g = Instantiate(prefab);
            g.transform.position = Vector3.zero;
            _shownEffect = true;
            SoundManager.playSound(SoundManager.instance.perfect, 0, 1, 1);
        }
	}
    private int _ringNum = 0;

    private string bullEyeAwardTuto = "bullEyeAwardTuto";
}
