using System;
using UnityEngine;

/// <summary>
/// Leaps at the ball with a random upward speed and spin; it falls back to waiting
/// if the shot is no longer on.
/// </summary>
internal class EnemeyPlayerJumpTacleAI : BaseAI
{
    private float _playerTall;
    private Ball ballCom;
    private Rigidbody _rig;
    private Rigidbody _ballRig;
    private float _time;

    private float maxSpd = 5f;

    void Start()
    {
        this._rig = this.GetComponent<Rigidbody>();
        ballCom = _ball.GetComponent<Ball>();
        this._ballRig = _ball.GetComponent<Rigidbody>();
        this.jump();
        _time = Time.time;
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
        float t = flatDis / (vel_project).magnitude;
        // Flat push of 1.5 toward the ball; the flight time worked out above is never used.
        Vector3 jumpVel = -dir.normalized * 1.5f;
        jumpVel.y = this.getJumpSpd();
        this._rig.velocity = jumpVel;
        this.transform.rotation = Quaternion.LookRotation(new Vector3(jumpVel.x, 0, jumpVel.z));
        this._rig.angularVelocity = new Vector3(0f, 1f, 0f);
    }

    void Update()
    {
        if (!GameSession.instance.shooted)
        {
            // Leaving the state once no shot is in flight keeps the player from hanging in a
            // stopped jump.
            setAI<EnemeyPlayerWaitAI>();
            return;
        }
        if (GetComponent<APlayer>().ground)
        {
            if (this.GetComponent<Rigidbody>().velocity.y <= 0f)
            {
                setAI<EnemeyPlayerJumpedAI>();
            }
        }
    }

    private float getJumpSpd()
    {
        return UnityEngine.Random.Range(3f, 5f);
    }
}
