using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

/// <summary>
/// Extends EnemeyPlayerAI for an enemy after a wall jump. Start copies the enemy list and picks a
/// random turning speed of 3 to 5. A coroutine turns the player toward the ball on yaw only while
/// it is nearly stopped. isNearEnough lets this enemy count as near only if it ranks first or
/// second by ball distance in that copied list. Even then it is refused when another enemy running
/// EnemeyPlayerAI is nearest and within 6 units of the ball.
/// </summary>
public class EnemeyPlayerWallJumpedAI : EnemeyPlayerAI
{
    private Vector3 rotateOffset;
    private List<GameObject> tempArr = new List<GameObject>();
    private float rotateSpd = 1f;

    protected override void Start()
    {
        base.Start();
        // A snapshot of the enemy list, sorted in place later without changing the session's list.
        GameSession.instance.enemeys.ForEach(p =>
        {
            tempArr.Add(p);
        });
        rotateSpd = UnityEngine.Random.Range(3f, 5f);
        rotateOffset = new Vector3();
        StartCoroutine(rotateToBall());
    }

    private IEnumerator rotateToBall()
    {
        while (true)
        {
            Vector3 dir = _ball.transform.position - transform.position;
            dir += rotateOffset;
            dir.y = 0;
            Quaternion target = Quaternion.LookRotation(dir);
            Vector3 vel = GetComponent<Rigidbody>().velocity;
            // Turns only while speed is under about 0.32 (squared under 0.1), so a moving body
            // keeps its heading.
            if (vel.sqrMagnitude < 0.1f)
            {
                Quaternion q = Quaternion.Lerp(transform.rotation, target, Time.deltaTime * rotateSpd);
                Vector3 angles = q.eulerAngles;
                // Pitch and roll are cleared so the lerp only ever yaws the player.
                angles.x = angles.z = 0;
                transform.rotation = Quaternion.Euler(angles);
            }
            yield return null;
        }
    }
    
    protected override bool isNearEnough
    {
        get
        {
            float dis = float.MaxValue;
            GameObject player = null;
            for (int i = 0; i < tempArr.Count; i++)
            {
                // Only enemies that currently have an EnemeyPlayerAI component, including
                // subclasses such as this one, are candidates for nearest.
                if (tempArr[i].GetComponent<EnemeyPlayerAI>() == null){continue;}
                if (Vector3.Distance(_ball.transform.position, tempArr[i].transform.position) < dis)
                {
                    dis = Vector3.Distance(_ball.transform.position, tempArr[i].transform.position);
                    player = tempArr[i];
                }
            }
        
            tempArr.Sort(compareBallDis);
            int rank = tempArr.IndexOf(gameObject);
            // Example: this enemy ranks second and the nearest candidate is another enemy 4 units
            // from the ball, so the result is false; at 7 units it would be true.
            if (rank <= 1)
            {
                if (player != gameObject && dis <= 6)
                return false;
            }
            else
            {
                return false;
            }
            return true;
        }
    }

    int compareBallDis(GameObject p1, GameObject p2)
    {
        // Squared distances are enough to order by distance.
        float f1 = (p1.transform.position - _ball.transform.position).sqrMagnitude;
        float f2 = (p2.transform.position - _ball.transform.position).sqrMagnitude;
        return (f1 < f2) ? -1 : 1;
    }

}
