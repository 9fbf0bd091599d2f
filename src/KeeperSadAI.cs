/*
 * Disappointment reaction. It damps spin, then a coroutine waits until at least 0.25 s have passed
 * and the body has nearly stopped. After that it freezes the keeper upright and plays one of four
 * sad clips at random.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class KeeperSadAI : BaseAI
{
    float _startTime;
    bool _done;
    void Start()
    {
        _startTime = Time.time;
        GetComponent<Rigidbody>().angularDrag = 10;

        StartCoroutine( isReady() );
    }

    IEnumerator isReady()
    {
        while (true)
        {
            // Polls once per frame. Speed squared under 0.1 means below about 0.32 units per
            // second.
            if (Time.time - _startTime >= 0.25f && GetComponent<Rigidbody>().velocity.sqrMagnitude < 0.1f )
            {
                sad();
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// While grounded, turns the keeper about y so its forward points away from target on the flat
    /// plane. Lerp with t = 1 gives the target rotation directly, and a zero flat offset leaves the
    /// rotation unchanged.
    /// </summary>
    void towardPos(Vector3 target)
    {
        if ( GetComponent<APlayer>().ground )
        {
            Vector3 dist = target - transform.position;
            dist.y = 0;
            if (dist.magnitude != 0)
            {
                Vector3 angle = Quaternion.LookRotation((-dist)).eulerAngles;
                angle.x = 0;
                angle.z = 0;
                transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(angle), 1);
            }
        }

    }

    void sad()
    {
        GetComponent<BaseKeeper>().disableAni = true;
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
        GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        GetComponent<Rigidbody>().velocity = Vector3.zero;

        // Integer Range excludes 5, giving 1–4 with equal odds; 4 falls to disappoint3 in the
        // else.
        int ani = Random.Range(1, 5);
        if ( ani == 1 )
        {
            _ani.playAni("sad");
        }
        else if ( ani == 2 )
        {
            _ani.playAni("disappoint1");
        }
        else if ( ani == 3 )
        {
            _ani.playAni("disappoint2", true);
        }
        else
        {
            _ani.playAni("disappoint3", true);
        }
        _done = true;
    }
}
