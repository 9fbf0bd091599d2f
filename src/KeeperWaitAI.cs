/*
 * Wait state for the keeper: when reactivated, it reinstalls KeeperAI and snaps the keeper to face
 * the ball.
 */
using UnityEngine;

public class KeeperWaitAI : FriendPlayerWaitAI
{
    protected override void resetAI()
    {//reload keeper ai when active again
        setAI<KeeperAI>();
        towardTarget(_ball, true);
    }

    /// <summary>
    /// Turns about y only, toward target's flat position, and only while grounded. rightNow sets
    /// the rotation directly; otherwise it eases 10 × deltaTime of the way per call. A zero flat
    /// offset changes nothing.
    /// </summary>
    void towardTarget(GameObject target, bool rightNow = false)
    {
        if (GetComponent<APlayer>().ground)
        {
            Vector3 rigVel = GetComponent<Rigidbody>().velocity;
            Vector3 dist = target.transform.position - transform.position;
            dist.y = 0;
            if (dist.magnitude != 0)
            {
                Vector3 angle = Quaternion.LookRotation((dist)).eulerAngles;
                angle.x = 0;
                angle.z = 0;
                if (!rightNow)
                    transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(angle), Time.deltaTime * 10);
                else
                    transform.localRotation = Quaternion.Euler(angle);
            }
        }
    }
}
