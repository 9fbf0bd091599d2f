/*
 * Waiting variant that, from 0.06 s after Start, checks every 0.03 s whether this enemy is the one
 * nearest the ball. If it is, is grounded, the first ball is ready and the distance is under 10,
 * it plays alert and snaps to face the ball. When the wait ends, resetAI stops that polling. It
 * then goes to EnemeyPlayerAI at once while _isAlert is false, or otherwise holds an alert pose
 * for 0.3 s while turning toward the ball every frame.
 */
using System.Collections;
using UnityEngine;

public class EnemeyPlayerWaitAI_2 : FriendPlayerWaitAI
{
    private bool _isAlert;

    protected override void resetAI()
    {
        // Stops the repeating nearest-enemy check so it does not outlive the waiting state.
        CancelInvoke("makeNearestPlayAlert");
        if (!_isAlert) {
            setAI<EnemeyPlayerAI>();
        }
        else
        {
            GetComponent<BasePlayer>().alert();
            GetComponent<BasePlayer>().disableAni = true;
            Invoke("reactFromAert",0.3f);
            // The coroutine ends along with this component when reactFromAert swaps AI.
            StartCoroutine(towardsBall());
        }
    }
    
    private IEnumerator towardsBall()
    {
        while (true)
        {
            this.towardPos(_ball.transform.position);
            yield return null;
        }
    }

    private void reactFromAert()
    {
        GetComponent<BasePlayer>().disableAni = false;
        setAI<EnemeyPlayerAI>();
    }

    void Start()
    {
        InvokeRepeating("makeNearestPlayAlert", 0.06f, 0.03f);
    }

    private void makeNearestPlayAlert()
    {
        var enemeys = GameSession.instance.enemeys;
        float dis = float.MaxValue;
        GameObject player = null;
        // Linear scan for the enemy nearest the ball; strict < keeps the earlier entry on a tie.
        for (int i = 0; i < enemeys.Count; i++)
        {
            if (Vector3.Distance(_ball.transform.position, enemeys[i].transform.position) < dis)
            {
                dis = Vector3.Distance(_ball.transform.position, enemeys[i].transform.position);
                player = enemeys[i];
            }
        }
        // Only the nearest enemy reacts, so at most one enemy alerts per check.
        if (player == this.gameObject && GetComponent<BasePlayer>().ground && GameSession.instance.isFirstBallReady && dis < 10)
        {
            player.GetComponent<BasePlayer>().alert();
            this.towardPos(_ball.transform.position, true);
        }
    }
    
    private void towardPos(Vector3 target, bool rightNow = false)
    {
        if (GetComponent<APlayer>().ground)
        {
            Vector3 vel = target -  transform.position;
            // The offset is negated here and again in LookRotation(-vel), so the final facing is
            // toward the target.
            vel *= -1;
            vel.y = 0;
            // Skips a zero offset, which has no look direction.
            if (vel.magnitude != 0)
            {
                Vector3 angles = Quaternion.LookRotation(-vel).eulerAngles;
                angles.x = 0;
                angles.z = 0;
                if (!rightNow)
                {
                    // Turns smoothly at a rate of deltaTime*30, or snaps at once when rightNow is
                    // set; only yaw is kept.
                    transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(angles), Time.deltaTime * 30f);
                }
                else
                {
                    transform.localRotation = Quaternion.Euler(angles);
                }
            }
        }
    }
}
