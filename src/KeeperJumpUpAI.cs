/*
 * Vertical jump reaction. It picks jumpUp or fly2 by rising speed and returns to KeeperAI once
 * grounded after 0.1 s. On the first contact at TOP, HIGH or MIDDLE, it hands over to
 * KeeperHoldBallAI with that touch point.
 */
using UnityEngine;

public class KeeperJumpUpAI : KeeperFlyAI
{

    protected override void Start()
    {
        _startTime = Time.time;

        float maxSpd = GetComponent<APlayer>().maxFlySpd;
        // Rising slower than half of maxFlySpd plays jumpUp.
        if (GetComponent<Rigidbody>().velocity.y < maxSpd * 0.5f )
        {
            _ani.playAni("jumpUp");
        }
        else
        {
            _ani.playAni("fly2");
        }

        listenHitBall();
        init();
    }

    protected override void Update()
    {
        // Replaces the base Update entirely, so no pause handling or landing reset runs here. The
        // ground check starts 0.1 s after Start.
        if ( Time.time - _startTime > 0.1f )
        if (GetComponent<BaseKeeper>().ground )
        {
            setAI<KeeperAI>();
        }
    }

    protected override void onHitBall( BallTrigger trigger )
    {
        if (_hitBall )
        {
            return;
        }
        _hitBall = true;

        if ( trigger.touchPoint == TouchPoint.TOP || trigger.touchPoint == TouchPoint.MIDDLE || trigger.touchPoint == TouchPoint.HIGH )
        {
            _ani.playAni("fly1");

            var newAi = setAI<KeeperHoldBallAI>();
            newAi.holdPoint = trigger.touchPoint;
        }
    }
}
