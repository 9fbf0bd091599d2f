/*
 * Drives a keeper through a dive. It plays a flight animation, freezes the body's physics while no
 * shot is in play and restores it once one is, and waits until the body has come to rest on the
 * ground. It then stands the keeper up and hands control back to KeeperAI. Start wires
 * ball-trigger callbacks and calls init, which caches the rigidbody and records the start time
 * that isCompleteDown reads. Update runs the pause/restore step every frame and, after a shot,
 * starts the landing sequence at most once, guarded by _isFlyDown. Subclasses override Start,
 * Update, isCompleteDown and onHitBall to reuse this cycle.
 */
using UnityEngine;
using System.Collections.Generic;

public class KeeperFlyAI : BaseAI
{
    protected float _startTime;
    Transform _centerTrans;
    protected Rigidbody _rig;
    /// <summary>
    /// Upright rotation that reset restores. Start sets it to face Vector3.back; KeeperJumpBackAI
    /// sets it to its own jump heading instead.
    /// </summary>
    protected Quaternion orgRoration;
    /// <summary>
    /// Latches true once landing begins, so Update schedules reset or onGetup only once.
    /// </summary>
    protected bool _isFlyDown;

    /// <summary>
    /// True while the rigidbody is held kinematic and its velocities sit in _savedVel and
    /// _savedAngleVel.
    /// </summary>
    bool _saved;
    protected Vector3 _savedVel;
    protected Vector3 _savedAngleVel;
    protected bool _hitBall;

    protected virtual void Start()
    {
        // Checked 0.1 s later, so isFlyed and the ground flag reflect the body after its first
        // physics steps.
        Invoke("onFly1End", 0.1f);
        orgRoration = Quaternion.LookRotation(Vector3.back);
        listenHitBall();
        init();
    }

    void onFly1End()
    {
        if( isFlyed || (GetComponent<BaseKeeper>() && !GetComponent<BaseKeeper>().ground ) )
        {
            _ani.playAni("fly2");
        }
    }

    /// <summary>
    /// Shared setup that every subclass Start calls. Update and isCompleteDown read _rig and
    /// _startTime, so it has to run first.
    /// </summary>
    protected virtual void init()
    {
        _startTime = Time.time;
        _centerTrans = transform.Find("center");
        _rig = GetComponent<Rigidbody>();
        GetComponent<APlayer>().disableAni = true;
    }

    protected void listenHitBall()
    {
        var trigs = GetComponentsInChildren<BallTrigger>();
        for (int i = 0; i < trigs.Length; i++)
        {
            trigs[i].onHitBallHandler.Add(onHitBall);
        }
    }
    /// <summary>
    /// Pauses the body while no shot is in play by storing its velocities and making it kinematic,
    /// then restores them once shooted turns true. _saved keeps each transition to a single call.
    /// </summary>
    void saveCurrentState()
    {
        if (!GameSession.instance.shooted && !_saved)
        {
            _savedVel = _rig.velocity;
            _savedAngleVel = _rig.angularVelocity;
            _rig.isKinematic = true;
            _saved = true;
        }
        else if (_saved && GameSession.instance.shooted)
        {
            _rig.isKinematic = false;
            _rig.angularVelocity = _savedAngleVel;
            _rig.velocity = _savedVel;
            _saved = false;
        }
    }
    protected virtual void Update()
    {
        saveCurrentState();

        if (!GameSession.instance.shooted)
            return;

        if (_isFlyDown)
            return;

        if (!isCompleteDown)
            return;

        _isFlyDown = true;

        // A dot above 0.95 means the up axis is within about 18 degrees of vertical, so the keeper
        // landed upright and stands at once. Otherwise reset waits 0.4 s if the keeper is still
        // flying and 0.1 s if not.
        if (Vector3.Dot(Vector3.up, transform.up) > 0.95f)
        {
            onGetup();
        }
        else
        {
            if (isFlyed)
            {
                delayTo(reset, 0.4f);
            }
            else
            {
                delayTo(reset, 0.1f);
            }
        }


    }

    void setMinAngleVel()
    {
        // Keeps only the sign of the z spin, sets its rate to 200 and clears the x and y spin.
        float angleVel = Mathf.Sign(_rig.angularVelocity.z) * 200f;
        _rig.angularVelocity = new Vector3(0, 0, angleVel);
    }

    void reset()
    {
        // Drops the body to y = 0 before choosing how to stand up.
        var pos = transform.position;
        pos.y = 0;
        transform.position = pos;

        GetComponent<BaseKeeper>().disableAni = true;

        if (isFlyed)
        {
            _ani.playAni("getup", false, onGetup);
        }
        else
        {
            onGetup();
        }

        _rig.angularVelocity = Vector3.zero;
        transform.rotation = orgRoration;

    }

    void onGetup()
    {
        _ani.playAni("stand");
        GetComponent<BaseKeeper>().disableAni = false;

        var ai = setAI<KeeperAI>();
        ai.reactMultipiler = 0.1f;
    }

    bool isFlyed
    {
        get
        {
            // The keeper counts as flying when its up axis differs at all from world up, or when
            // the constraints are anything other than exactly X and Z rotation frozen.
            // KeeperHoldBallAI and KeeperSadAI apply that frozen setup.
            return transform.up != Vector3.up || _rig.constraints != (RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ);
        }
    }
    protected virtual bool isCompleteDown
    {
        get
        {
            // Reports not-down only when both the linear and the angular speed squared reach 0.1.
            // A body moving in just one of them goes on to the ground check.
            if (_rig.velocity.sqrMagnitude >= 0.1f)
                if (_rig.angularVelocity.sqrMagnitude >= 0.1f)
                    return false;

            bool ground = GetComponent<APlayer>().ground;

            if (!ground)
                return false;

            if (Vector3.Dot(Vector3.up, transform.up) > 0.95f && ground)
            {
                if (_rig.angularVelocity.magnitude < -0.01f)
                {
                    if (_rig.velocity.y <= 0.01f && Time.time - _startTime > 0.35f)
                    {
                        return true;
                    }
                }
            }

            // A flying body counts as down only once it lies 88 degrees or more from upright, that
            // is, on its side.
            if (isFlyed)
            {
                float angle = Vector3.Angle(Vector3.up, transform.up);
                if (Mathf.Abs(angle) < 88)
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Records only the first ball contact. When GameSession reports hitDoor and the keeper is
    /// flying, the contact is ignored and _hitBall stays false.
    /// </summary>
    protected virtual void onHitBall(BallTrigger trigger)
    {
        float ballSpd = _ball.GetComponent<Rigidbody>().velocity.magnitude;
        if (GameSession.instance.hitDoor)
        {
            if (isFlyed)
                return;
        }

        if (_hitBall)
            return;

        _hitBall = true;
    }

    private void OnDestroy()
    {
        removeHitBallHandler();
    }
    /// <summary>
    /// Removes the same delegate that listenHitBall added, so a destroyed keeper stops receiving
    /// trigger callbacks.
    /// </summary>
    void removeHitBallHandler()
    {
        var trigs = GetComponentsInChildren<BallTrigger>();
        for (int i = 0; i < trigs.Length; i++)
        {
            trigs[i].onHitBallHandler.Remove(onHitBall);
        }
    }
}
