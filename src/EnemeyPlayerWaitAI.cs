/*
 * Waits like FriendPlayerWaitAI, then switches to EnemeyPlayerAI with its reactTime multiplied by
 * delayMultipiler (5 after a scripted run).
 */
using UnityEngine;

public class EnemeyPlayerWaitAI : FriendPlayerWaitAI
{
    [HideInInspector]
    public float delayMultipiler = 1f;

    protected override void resetAI()
    {
        EnemeyPlayerAI ai = setAI<EnemeyPlayerAI>();
        ai.reactTime *= delayMultipiler;
    }
}
