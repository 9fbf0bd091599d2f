/*
 * Hit reaction: after one frame, plays pain with the body kinematic and the collider off, then
 * after 2 s restores both and returns to EnemeyPlayerAI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PainAI : BaseAI
{
    IEnumerator Start()
    {
        // The rest of Start waits one frame.
        yield return null;
        Invoke("reset", 2 );
        GetComponent<BasePlayer>().disableAni = true;
        _ani.playAni("pain");
        GetComponent<Collider>().enabled = false;
        GetComponent<Rigidbody>().isKinematic = true;
        GetComponent<Rigidbody>().velocity = Vector3.zero;
    }

    void reset()
    {
        GetComponent<Collider>().enabled = true;
        GetComponent<Rigidbody>().isKinematic = false;
        setAI<EnemeyPlayerAI>();

    }
}
