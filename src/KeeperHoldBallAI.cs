/*
 * Handles the keeper's contact with the ball at a given body height. Start damps the keeper's
 * motion and decides from ball speed whether the catch holds. It then either parents the ball to a
 * hold point in the matching pick animation or deflects the ball upward. Update pauses physics
 * between shots like the fly AIs, and after a catch turns the keeper to face back once the ball
 * nears doorPos. Without a catch, it waits for the body to settle and land, then resets the keeper
 * upright and returns control to KeeperAI.
 */
using UnityEngine;

public class KeeperHoldBallAI : BaseAI
{
    /// <summary>
    /// Ball speed taken at Awake. Start zeroes it for steeply falling balls, so those are held
    /// whenever a shot is live.
    /// </summary>
    float _ballSpd;
    float _startTime;

    bool _saved;
    Vector3 _savedVel, _savedAngleVel;
    /// <summary>
    /// Whether the catch succeeds. It starts true, and Start can only clear it.
    /// </summary>
    bool _canHold = true;
    bool _isFlyDown;

    /// <summary>
    /// Body height where the ball touched. It picks the pick animation and scales the catch
    /// threshold. KeeperJumpUpAI assigns it right after setAI, before Start reads it.
    /// </summary>
    public TouchPoint holdPoint = TouchPoint.MIDDLE;


    protected override void Awake()
    {
        base.Awake();
        _startTime = Time.time;
        GetComponent<BaseKeeper>().disableAni = true;
        _ballSpd = _ball.GetComponent<Rigidbody>().velocity.magnitude;
    }

    void Start()
    {
        // Locks tilt so the keeper stays upright while holding, and cuts horizontal velocity to
        // 10% so the catch stops the dive.
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
        Vector3 kVel = GetComponent<Rigidbody>().velocity;
        kVel.x *= 0.1f;
        kVel.z *= 0.1f;
        GetComponent<Rigidbody>().velocity = kVel;

        Vector3 ballVel = _ball.GetComponent<Rigidbody>().velocity;

        // A ball moving within about 41 degrees of straight down (dot above 0.75) is treated as
        // zero speed, so it can be held however fast it drops.
        if (Vector3.Dot(_ball.GetComponent<Rigidbody>().velocity.normalized, Vector3.down) > 0.75f)
        {
            _ballSpd = 0;
        }

        // Catch threshold starts at a random 13.5–25 and is then scaled by side and height.
        // Example: 20 with the ball to the keeper's right becomes 6, so a ball at speed 10 is not
        // held; at TOP 20 becomes 18, and at LOW it becomes 24.
        float holdSpd = Random.Range(13.5f, 25);

        Vector3 dist = _ball.transform.position - transform.position;
        dist.y = 0;
        // Projects the flat ball offset on the keeper's right axis. More than 0.2 units to that
        // side cuts the threshold to 30%.
        float dotZ = Vector3.Dot(dist, transform.right);
        if ( dotZ > 0.2f )
        {
            holdSpd *= 0.3f;
        }

        if (holdPoint == TouchPoint.TOP)
        {
            holdSpd *= 0.9f;

        }
        else if ( holdPoint == TouchPoint.LOW )
        {
            holdSpd *= 1.2f;
        }
        
        if ( _ballSpd > holdSpd )
        {
            _canHold = false;
        }

        if ( !GameSession.instance.shooted )
        {
            _canHold = false;
        }

        if (!_canHold)
        {
            // A failed catch deflects the ball. Unless it already climbs at 10 or more, it is
            // lifted 0.1 units and gets 70% of its speed added upward, with vertical speed capped
            // at 8. Example: (0,0,-10) becomes (0,7,-10). holdBall then adds its own upward push
            // on top.
            if ( _ball.GetComponent<Rigidbody>().velocity.y < 10  )
            {
                _ball.GetComponent<Rigidbody>().MovePosition(_ball.transform.position + Vector3.up * 0.1f );
                Vector3 upSpd = _ball.GetComponent<Rigidbody>().velocity.magnitude * 0.7f * Vector3.up;
                _ball.GetComponent<Rigidbody>().velocity = _ball.GetComponent<Rigidbody>().velocity + upSpd;
                Vector3 ballVelKeeper = _ball.GetComponent<Rigidbody>().velocity;
                if ( ballVelKeeper.y > 8)
                {
                    ballVelKeeper.y = 8;
                    _ball.GetComponent<Rigidbody>().velocity = ballVelKeeper;
                }
            }
        }

        // Keeps 10% of the keeper's spin.
        GetComponent<Rigidbody>().angularVelocity *= 0.1f;

        holdBall();

        // Hit volume scales with ball speed: 20 and above plays at full volume, and anything is
        // clamped to at least 0.1. A zeroed steep ball plays at 0.1.
        float volume = Mathf.Clamp(_ballSpd / 20, 0.1f, 1);
        SoundManager.playSound(SoundManager.instance.bodyHitBallSound, 0, volume);
    }

    /// <summary>
    /// Starts the pick animation for holdPoint. On a catch it pins the ball at the parented hold
    /// point with its collider off. On a failed catch it halves the ball's velocity and adds upward
    /// speed equal to the halved magnitude.
    /// </summary>
    void holdBall()
    {
        GameObject ball = _ball;
        float height = ball.transform.position.y - transform.position.y;


        if (holdPoint == TouchPoint.LOW)
        {
            pickLowAni();
        }
        else if (holdPoint == TouchPoint.MIDDLE)
        {
            pickMiddleAni();
        }
        else if ( holdPoint == TouchPoint.HIGH )
        {
            pickHighAni();
        }
        else if ( holdPoint == TouchPoint.TOP )
        {
            
            pickTopAni();
        }

        if (_canHold)
        {
            ball.transform.localPosition = Vector3.zero;
            ball.GetComponent<Rigidbody>().velocity = Vector3.zero;
            ball.GetComponent<Collider>().enabled = false;
            ball.GetComponent<Ball>().isHoled = true;

            // A held ball marks the attempt lost unless a goal was already recorded.
            if (!GameSession.instance.isGoal)
                GameSession.instance.isLose = true;

            GameSession.instance.holded = true;
        }
        else
        {
            ball.GetComponent<Rigidbody>().MovePosition(ball.transform.position + Vector3.up * 0.1f);
            ball.GetComponent<Rigidbody>().velocity *= 0.5f;
            ball.GetComponent<Rigidbody>().velocity += Vector3.up * ball.GetComponent<Rigidbody>().velocity.magnitude;
        }
        
    }

    /// <summary>
    /// Same pause and restore as in KeeperFlyAI, so the keeper freezes while no shot is in play.
    /// </summary>
    void saveCurrentState()
    {
        if (!GameSession.instance.shooted && !_saved )
        {
            _savedVel = GetComponent<Rigidbody>().velocity;
            _savedAngleVel = GetComponent<Rigidbody>().angularVelocity;
            GetComponent<Rigidbody>().isKinematic = true;
            _saved = true;
        }
        else if ( _saved && GameSession.instance.shooted )
        {
            GetComponent<Rigidbody>().isKinematic = false;
            GetComponent<Rigidbody>().angularVelocity = _savedAngleVel;
            GetComponent<Rigidbody>().velocity = _savedVel;
            _saved = false;
        }
    }
    void Update()
    {
        saveCurrentState();

        if (!GameSession.instance.shooted)
            return;



        // After a catch the landing reset never runs. Once 0.3 s have passed, the keeper turns to
        // face back when doorPos.z minus the ball's z drops below 0.35.
        if (GameSession.instance.holded)
        {
            if (Time.time - _startTime > 0.3f)
            {
                if ( GameConfig.doorPos.z - _ball.transform.position.z < 0.35f )
                {
                    transform.rotation = Quaternion.LookRotation(Vector3.back);
                }
            }
            return;
        }
        
            



        if ( _isFlyDown )
            return;

        // Landing needs linear and angular speed squared both under 0.001, at least 0.3 s elapsed,
        // and ground contact. reset then runs 0.1 s later, only once thanks to _isFlyDown.
        if (GetComponent<Rigidbody>().velocity.sqrMagnitude >= 0.001f || GetComponent<Rigidbody>().angularVelocity.sqrMagnitude >= 0.001f )
            return;

        if (!isCompleteDown)
            return;
        if (!GetComponent<APlayer>().ground)
        {
            return;
        }

        delayTo( reset, 0.1f);
        _isFlyDown = true;


    }

    void reset()
    {
        var pos = transform.position;
        pos.y = 0;
        transform.position = pos;

        GetComponent<BaseKeeper>().disableAni = true;
        onFinish();

        // Keeps only the yaw, so the keeper stands upright facing where it ended up.
        Vector3 angle = transform.rotation.eulerAngles;
        angle.x = angle.z = 0;
        transform.rotation = Quaternion.Euler(angle);

        GetComponent<Rigidbody>().angularVelocity = Vector3.zero;

    }

    void onFinish()
    {
        _ani.playAni("stand");
        GetComponent<BaseKeeper>().disableAni = false;

        setAI<KeeperAI>();
    }

    bool isCompleteDown
    {
        get
        {

            if (Time.time - _startTime < 0.3f)
                return false;

            return true;
        }
    }

    /// <summary>
    /// Each pick method parents the ball to its clip's holdPoint only when the catch holds. The low
    /// clip always continues into the middle pose, while the high and top clips continue only on a
    /// catch.
    /// </summary>
    void pickLowAni()
    {
        if (_canHold)
        {
            _ball.transform.parent = transform.Find("body/pick_low/holdPoint");
            _ball.transform.localPosition = Vector3.zero;
            
        }
        
        _ani.playAni("pick_low",false, () =>
        {
            pickMiddleAni();
        });
    }

    void pickMiddleAni()
    {
        if (_canHold)
        {
            _ball.transform.parent = transform.Find("body/pick_middle/holdPoint");
            _ball.transform.localPosition = Vector3.zero;
        }
         
        
        _ani.playAni("pick_middle");
        GetComponent<APlayer>().disableAni = true;
    }

    void pickHighAni()
    {
        if (_canHold)
        {
            _ball.transform.parent = transform.Find("body/pick_high/holdPoint");
            _ball.transform.localPosition = Vector3.zero;
            
        }
        
        _ani.playAni("pick_high", false, () =>
        {
            if ( _canHold)
            {
                pickMiddleAni();
            }
        });
    }
    void pickTopAni()
    {
        if (_canHold)
        {
            _ball.transform.parent = transform.Find("body/pick_top/holdPoint");
            _ball.transform.localPosition = Vector3.zero;
        }
        _ani.playAni("pick_top", false, () =>
        {
            if ( _canHold )
            pickMiddleAni();
        });
    }


}
