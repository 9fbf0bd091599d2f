/*
 * In academy mode, sizes a bar to the number of bullseye hits and eases it toward that size while
 * a goal is flagged; in other modes the object destroys itself.
 */
using UnityEngine;

public class BullEyeProgress : MonoBehaviour {
    public Transform barTrans;
	// Use this for initialization
	void Start () {
        if (GameSession.mode != GameMode.ACADEMY)
        {
            Destroy(gameObject);
            return;
        }
        // Scale is 0.1 + hits/4*0.9, so 1 hit gives 0.325 and 4 give 1.0; 0 hits is forced to 0,
        // and more than 4 exceeds 1.
        float scale = 0.1f + GameSession.hitBullEyeNum * 1.0f / 4 * 0.9f;
        if (GameSession.hitBullEyeNum == 0)
        {
            scale = 0;
        }
        barTrans.localScale = new Vector3(scale, 1, 1);
	}
	
	// Update is called once per frame
	void Update () {
        if (GameSession.instance.isGoal)
        {
            float scale = 0.1f + GameSession.hitBullEyeNum * 1.0f / 4 * 0.9f;
            if (GameSession.hitBullEyeNum == 0)
            {
                scale = 0;
            }
            // Moving a 10*deltaTime fraction of the remaining gap each frame approaches the target
            // gradually.
            barTrans.localScale = Vector3.Lerp(barTrans.localScale, new Vector3(scale, 1, 1), Time.deltaTime * 10);
        }
	}
}
