/*
 * Plays a brief landing and then hands control to EnemeyPlayerAI: "land" plays only if the stored
 * jump speed is above 1, "stand1" follows after 0.15 s, and animation is re-enabled 0.35 s later.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemeyPlayerJumpedAI : BaseAI
{
    [HideInInspector]
    public float jumpSpd;
    private List<GameObject> tempArr = new List<GameObject>();

    protected void Start()
    {
        GetComponent<APlayer>().disableAni = true;
        if (jumpSpd > 1f)
        {
            this._ani.playAni("land", false, null);
        }
        else
        {
            this._ani.playAni("stand1", false, null);
        }
        delayTo(landed, 0.15f);
    }

    private void landed()
    {
        this._ani.playAni("stand1", false, null);
        delayTo(resumeState, 0.35f);
    }

    private void resumeState()
    {
        GetComponent<APlayer>().disableAni = false;
        setAI<EnemeyPlayerAI>();
    }
}
