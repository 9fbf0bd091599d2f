/*
 * Makes an enemy leap straight up to meet an incoming ball, with the jump speed set from a guess
 * of when the ball will arrive and how high it will be then. While the session is not in its shot
 * state, the rigidbody and animation are frozen, and the stored velocity is put back once the shot
 * resumes. When the player is grounded again and not rising, control passes to
 * EnemeyPlayerJumpedAI along with the launch speed. Ball-trigger callbacks are added in Start and
 * removed in OnDestroy. They either switch to KickBallOutAI or speed up a slow ball that touched
 * low.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal class EnemeyPlayerJumpAI : BaseAI
{
    /// <summary>
    /// Height of the player's collider bounds, subtracted from the predicted ball height so the
    /// jump aims the top of the body rather than its base at the ball.
    /// </summary>
    private float _playerTall;
    private Ball ballCom;
    private Rigidbody _rig;
    private Rigidbody _ballRig;
    private float _time;
    /// <summary>
    /// Time the kick-out check measures from; a kick-out needs more than 0.5 s since this value.
    /// </summary>
    public  float fromTime;
    private float jumpVel;
    [HideInInspector]
    public bool needRotate = true;
    /// <summary>
    /// Velocity saved when pausing, so the jump can continue from where it stopped.
    /// </summary>
    private Vector3 _lastVel = Vector3.zero;
    private float maxSpd = 5f;
    private bool _isPaused;
    /// <summary>
    /// Set once a kick-out is chosen, so later trigger hits on this jump are ignored.
    /// </summary>
    private bool _hitTrigger;

    void Start()
    {
        this._playerTall = this.GetComponent<Collider>().bounds.size.y;
        this._rig = this.GetComponent<Rigidbody>();
        ballCom = _ball.GetComponent<Ball>();
        this._ballRig = _ball.GetComponent<Rigidbody>();

        BallTrigger[] ts = GetComponent<BasePlayer>().triggers;
        for (int i = 0; i < ts.Length; i++){ts[i].onHitBallHandler.Add(onHitBallTrigger);}
        this.jump();
    }

    private void jump()
    {
        Vector3 vel = this._ball.GetComponent<Rigidbody>().velocity;
        Vector3 ballVelXZ = vel;
        ballVelXZ.y = 0;
        Vector3 dir = (this.transform.position - this._ball.transform.position);
        dir.y = 0;
        float flatDis = dir.magnitude;
        Vector3 dirNormal = dir;
        dirNormal.y = 0;
        dirNormal = dirNormal.normalized;
        Vector3 vel_project = Vector3.Project(vel, dirNormal);
        // Flight time is the flat distance divided by the ball's speed along the player-ball line,
        // e.g. 6 units at 12 units/s toward the player gives t = 0.5 s.
        float t = flatDis / (vel_project).magnitude;
        float point = this.getBallEstimateYPoint(t);
        Vector3 launchVel = Vector3.zero;
        // The jump targets the ball's predicted height minus the player's height.
        launchVel.y = this.getJumpSpd(t, point - this._playerTall);
        this._rig.velocity = launchVel;
        jumpVel = launchVel.y;
        if (needRotate)
        {
            // The flat direction runs from ball to player, so its negation turns the player to
            // face the ball.
            this.transform.rotation = Quaternion.LookRotation(-dirNormal);
        }
    }

    void Update()
    {
        if (!GameSession.instance.shooted)
        {
            // Velocity is recorded only on the first paused frame; later frames would otherwise
            // save the zero velocity set below.
            if (!_isPaused)
            {//记录暂停状态 暂停动画
                _lastVel = GetComponent<Rigidbody>().velocity;
                GetComponent<Rigidbody>().isKinematic = true;
                GetComponent<Rigidbody>().velocity = Vector3.zero;
                _ani.paused = true;
            }
            _isPaused = true;
        }
        else
        {
            if (_isPaused)
            {//恢复状态
                GetComponent<Rigidbody>().isKinematic = false;
                GetComponent<Rigidbody>().velocity = _lastVel;
                _ani.paused = false;
            }
            _isPaused = false;
        }
        // Requiring a non-positive vertical speed keeps the takeoff frame, still grounded and
        // rising, from ending the jump.
        if (!_isPaused && GetComponent<APlayer>().ground)
        {
            if (this.GetComponent<Rigidbody>().velocity.y <= 0f)
            {
                EnemeyPlayerJumpedAI jumped = setAI<EnemeyPlayerJumpedAI>();
                jumped.jumpSpd = jumpVel;
            }
        }
    }

    private float getJumpSpd(float t, float dis)
    {
        float a = -14f;
        // Solves dis = v*t + 0.5*a*t² for v with a = -14, doubles it, then clamps it to 2.3..5.
        // Example: t = 0.5, dis = 1 gives (1 + 1.75) / 0.5 = 5.5, doubled to 11, clamped to 5.
        float spd = (dis - 0.5f * a * t * t) / t;
        spd *= 2f;
        if (spd > maxSpd * 1f)
        { 
            spd = maxSpd * 1f;
        }
        if (spd < 2.3f)
        {
            spd = 2.3f;
        }
        return spd;
    }

    private float getBallEstimateYPoint(float t)//t second
    {
        Vector3 vel = this._ball.GetComponent<Rigidbody>().velocity;
        float a = ballCom.realGravity * -1;
        // Constant-gravity prediction y0 + vy*t - 0.5*g*t². Example: y0 = 1, vy = 2, g = 10, t =
        // 0.5 gives 1 + 1 - 1.25 = 0.75.
        float disY = vel.y * t + 0.5f * a * t * t;
        return this._ball.transform.position.y + disY;
    }

    private void onHitBallTrigger(BallTrigger p)
    {
        // Hits count only during a live shot that is not already lost or scored.
        if (GameSession.instance.isLose){return;}
        if (GameSession.instance.isGoal){return;}
        if (!GameSession.instance.shooted){ return;}
        if (_hitTrigger){return;}
        GameSession.instance.hitPlayer = true;
        GameSession.instance.lastHitBallPlayer = gameObject;
        Vector3 vel = this._ballRig.velocity;
        var flatVel = vel;
        flatVel.y = 0;var realForce = flatVel.magnitude;

        float kickOutSpd = 8f * UnityEngine.Random.Range(1f, 3f);
        Debug.LogWarning(realForce + "   " + kickOutSpd);
        // The kick-out threshold is random, 8 to 24, so slower flat ball speeds are more likely to
        // be kicked out on a low touch.
        if (realForce < kickOutSpd && p.touchPoint == TouchPoint.LOW && Time.time - fromTime > 0.5f)
        {
            KickBallOutAI kickOut = setAI<KickBallOutAI>();
            kickOut.touchPoint = p.touchPoint;
            _hitTrigger = true;
        }
        else if (p.touchPoint == TouchPoint.LOW)
        {
            vel = this._ballRig.velocity;
            vel.y = 0;
            // A low touch with flat speed under 5 (squared under 25) is pushed to a random 6 to 10
            // in the same flat direction. The vertical speed is kept.
            if (vel.sqrMagnitude < 25f)
            {
                vel = vel.normalized * UnityEngine.Random.Range(6f, 10f);
                vel.y = this._ballRig.velocity.y;
                this._ballRig.velocity = vel;
            }
        }
    }
	
	private void OnDestroy() {
		BallTrigger[] ts = GetComponent<BasePlayer>().triggers;
        // Unregisters the same delegate added in Start, so triggers stop calling this component
        // once it is destroyed.
        for (int i = 0; i < ts.Length; i++){ts[i].onHitBallHandler.Remove(onHitBallTrigger);}
	}
}
