/*
 * Kick reaction for a player touching the ball. It turns toward negative z, launches the ball at a
 * random speed, plays a mirrored shoot clip and returns to EnemeyPlayerAI 0.5 s after the clip
 * ends. During a live shot it marks the attempt lost unless there was a goal or dribble, and moves
 * the ball to the onlyCollideGround layer.
 */
using UnityEngine;

public class KickBallOutAI : BaseAI
{

    public TouchPoint touchPoint = TouchPoint.LOW;

    void Start()
    {
        // Only the vertical part survives; x and z are zeroed before this velocity is reapplied
        // after the kick.
        Vector3 velWait = GetComponent<Rigidbody>().velocity;

        Vector3 kickDir = _ball.transform.position - transform.position;
        kickDir.y = 0;
        kickDir = kickDir.normalized;
        // Forces the flat kick direction toward negative z.
        if ( kickDir.z > 0 )
            kickDir.z *= -1;


        GetComponent<Rigidbody>().rotation = Quaternion.LookRotation( kickDir );
        // y is set after the rotation, so the player faces flat while the ball gets lift. With a
        // unit flat part and y of 1–1.1, the ball climbs at about 45–48 degrees. Example: speed 10
        // gives a magnitude near 14.
        kickDir.y = Random.Range(1f, 1.1f);
        velWait.x = velWait.z = 0;

        BasePlayer player = GetComponent<BasePlayer>();

        showShootAni();

        player.toogleBallTriggers( true );

        Vector3 ballVel = kickDir * Random.Range(8f, 15f);
        if ( touchPoint == TouchPoint.TOP )
        {
            // TOP contact keeps 75% of that velocity.
            ballVel *= 0.75f;
        }

        _ball.GetComponent<Rigidbody>().velocity = ballVel;

        GetComponent<Rigidbody>().velocity = velWait;

        if (GameSession.instance.shooted)
        {
            if (!GameSession.instance.isGoal && !GameSession.instance.isDribble )
                GameSession.instance.isLose = true;


            _ball.layer = LayerMask.NameToLayer("onlyCollideGround");
        }
        
        SoundManager.playSound(SoundManager.instance.kickBallSound, 0, 0.7f);

    }

    public void showShootAni()
    {
        BasePlayer player = GetComponent<BasePlayer>();
        transform.Find("body/" + getShootAniName()).transform.localScale = new Vector3(getShootAniScaleX(), 1, 1);

        // When the clip ends, animation control returns, the player stands, and resumeState runs
        // 0.5 s later.
        _ani.playAni(getShootAniName(), false, () =>
        {
            player.disableAni = false;
            player.stand();
            delayTo(resumeState, 0.5f);
        });

        player.disableAni = true;

    }

    void resumeState()
    {
        setAI<EnemeyPlayerAI>();

    }

    protected virtual string getShootAniName()
    {
        if ( touchPoint == TouchPoint.LOW )
        {
            return "kickout";
        }
        else if ( touchPoint == TouchPoint.TOP )
        {
            return "shoot_top";
        }

        return "shoot_middle";
    }
    protected virtual float getShootAniScaleX()
    {
        // Mirrors the clip when the player is right of the ball on x.
        if (transform.position.x > _ball.transform.position.x)
        {
            return -1;
        }

        return 1;
    }

    /// <summary>
    /// Casts from the ball along dir for up to 30 units, against only the doorDangerTrigger layer.
    /// </summary>
    bool isBallInDangerTrigger(Vector3 dir)
    {
        Ray ray = new Ray(_ball.transform.position, dir);
        bool result = Physics.Raycast(ray, 30, 1 << LayerMask.NameToLayer("doorDangerTrigger"));
        return result;
        
    }
}
