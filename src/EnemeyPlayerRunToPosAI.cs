/*
 * Brings an enemy into its spot with a scripted run. The current position becomes the target, the
 * player is moved 3.8 to 4.15 units back along a direction toward the real ball position that is
 * randomly turned up to 15°, and it runs forward with physics and collider off. When time runs out
 * or the target is reached, onDone snaps it into place, restores physics with the running velocity
 * and switches to EnemeyPlayerWaitAI with a reaction-delay multiplier of 5.
 */
using System;
using UnityEngine;

public class EnemeyPlayerRunToPosAI : BaseAI
{
    public float time = 0.8f;
    private Vector3 targetPos;
    private float vel;
    private Vector3 _dir;
    private float _startTime;
    
    void Start()
    {
        _startTime = Time.time;
        // Run time is the larger of 0.8 and the level's ball arrival time. Example: 1.2 s to cover
        // 4 units gives a speed of about 3.33.
        time = Mathf.Max(LevelManager.instance.getDataByLevel(GameSession.level).ballComeTime, time);
        this.initPos();
        GetComponent<BasePlayer>().run();
        GetComponent<BasePlayer>().disableAni = true;
        
        doorDangerTriggerLayer = LayerMask.NameToLayer("doorDangerTrigger");
    }
    
    private void initPos()
    {
        Vector3 dir = GameSession.instance.realBallPos - transform.position;
        dir.y = 0;
        dir = Quaternion.Euler(0, UnityEngine.Random.Range(-15f, 15f), 0) * dir;
        dir = dir.normalized;
        _dir = dir;
        GetComponent<Rigidbody>().isKinematic = true;
        GetComponent<Collider>().enabled = false;
        targetPos = transform.position;
        transform.position = transform.position - UnityEngine.Random.Range(3.8f, 4.15f) * _dir;
        
        float dis = (transform.position - targetPos).magnitude;
        vel = dis / time;
        transform.rotation = Quaternion.LookRotation(_dir);
    }
    
    
    void Update () {
        transform.rotation = Quaternion.LookRotation(_dir);
        Vector3 nextPos = transform.position + Time.deltaTime * _dir * vel;
        // A non-positive dot product between the remaining offset and the run direction means the
        // target is reached or passed, so the run stops instead of overshooting.
        if (Time.time - _startTime >= time || Vector3.Dot((targetPos-transform.position), _dir) <= 0f)
        {
            onDone();
        }
        else
        {
            transform.position = nextPos;
        }
    }
    
    private void onDone()
    {
        transform.position = targetPos;
        GetComponent<Collider>().enabled = true;
        GetComponent<Rigidbody>().isKinematic = false;
        GetComponent<Rigidbody>().velocity = vel * _dir;

        EnemeyPlayerWaitAI waiAI = setAI<EnemeyPlayerWaitAI>();
        waiAI.delayMultipiler = 5;
    }
    
    private int doorDangerTriggerLayer;
    private bool isBallInDangerTrigger
    {
        get
        {
            Vector3 dir = transform.position - _ball.transform.position;
            Ray ray = new Ray(_ball.transform.position, dir);
            // Casts from the ball toward the player for up to 50 units, hitting only the
            // doorDangerTrigger layer that Start looks up.
            bool hit = Physics.Raycast(ray, 50f, 1 << doorDangerTriggerLayer);
            return hit;
        }
    }
}
