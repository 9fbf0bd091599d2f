/*
 * Enemy that watches instead of waiting. On start it plays alert if it stands beyond the ball on
 * z. From then on it snaps to face the first teammate, or the ball when there are no teammates,
 * once at Start and again every later frame.
 */
using System.Collections;
using UnityEngine;

internal class EnmeyPlayerWatchBallAI : EnemeyPlayerWaitAI
{
    private void Start()
    {
        if (transform.position.z > _ball.transform.position.z)
        {
            GetComponent<BasePlayer>().alert();
        }
        this.towardPos(this.targetPos, true);
        StartCoroutine(watchBall());
    }

    private IEnumerator watchBall()
    {
        while (true)
        {
            // Yielding first means Start's own turn covers the first frame and the loop re-aims
            // from the next one.
            yield return null;
            this.towardPos(this.targetPos, true);
        }
    }

    private Vector3 targetPos
    {
        get
        {
            // The first teammate takes priority over the ball whenever the list is non-empty.
            if (GameSession.instance.teamMates.Count > 0)
            {
                return GameSession.instance.teamMates[0].transform.position;
            }
            return this._ball.transform.position;
        }
    }

    private void towardPos(Vector3 target, bool rightNow = false)
    {
        if (GetComponent<APlayer>().ground)
        {
            Vector3 vel = target -  transform.position;
            // The double negation here and in LookRotation(-vel) leaves the player facing the
            // target.
            vel *= -1;
            vel.y = 0;
            if (vel.magnitude != 0)
            {
                Vector3 angles = Quaternion.LookRotation(-vel).eulerAngles;
                angles.x = 0;
                angles.z = 0;
                if (!rightNow)
                {
                    // The gradual path turns at most 5° per call; callers in this class pass true
                    // and snap instead.
                    transform.localRotation = Quaternion.RotateTowards(transform.localRotation,
                        Quaternion.Euler(angles), 5f);
                }
                else
                {
                    transform.localRotation = Quaternion.Euler(angles);
                }
            }
        }
    }
}
