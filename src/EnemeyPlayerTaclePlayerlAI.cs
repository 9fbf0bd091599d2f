/*
 * Tackles toward the ball, aiming 2 units ahead of a teammate holding it. Collider and gravity are
 * off while the animation plays. After 0.5 s a reset animation plays, and its completion callback
 * stands the player and marks it resumed. Once resumed and the shot is live, the player keeps
 * turning toward the ball for 0.6 s. Then collider, gravity and animation come back and control
 * returns to EnemeyPlayerAI with zero reaction time.
 */
using UnityEngine;

internal class EnemeyPlayerTaclePlayerlAI : BaseAI
{
    private float _startTime;
    private bool _resumed;

    private void Start()
    {
        this._ani.playAni("taclePlayer", false,delegate()
        {
            return ;
        });
        GetComponent<APlayer>().disableAni = true;
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        GetComponent<Collider>().enabled = false;
        GetComponent<Rigidbody>().useGravity = false;
        delayTo(resumeFromAni, 0.5f);
        Vector3 ballPos = _ball.transform.position;
        if (GameSession.instance.HoldingBallTeamMate != null)
        {
            // With a holder, the aim point moves 2 units along the holder's forward, ahead of
            // where the ball is carried.
            ballPos += GameSession.instance.HoldingBallTeamMate.transform.forward * 2;
        }
        Vector3 playerPos = transform.position;
        Vector3 dir = ballPos - playerPos;
        
        Vector3 vel = _ball.GetComponent<Rigidbody>().velocity;
        Vector3 pendiculation = Vector3.Cross(dir, Vector3.up);
        
        transform.localRotation = Quaternion.LookRotation(new Vector3(dir.x, 0, dir.z));
        // Mirrors the animation by which side of the aim line the ball velocity points, the same
        // sign test as the ball tackle.
        if (Vector3.Dot(pendiculation, vel) > 0)
        {
            _ani.transform.Find("taclePlayer").localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            _ani.transform.Find("taclePlayer").localScale = new Vector3(1, 1, 1);
        }
    }

    private void Update()
    {
        if (!GameSession.instance.shooted){ return;}
        if (!_resumed){ return;}
        // A _startTime of zero marks "not started", so the 0.6 s turning window counts from the
        // first frame that is both resumed and in a live shot.
        if (GameSession.instance.shooted && _startTime == 0)
        {
            _startTime = Time.time;
        }
        // Physics stays off for the turning window and is restored only after it ends.
        if (Time.time - _startTime < 0.6f)
        {
            GetComponent<PlayerMove>().looAtTarget(_ball.transform.position, 10);
        }
        else
        {
            GetComponent<Collider>().enabled = true;
            GetComponent<APlayer>().disableAni = false;
            GetComponent<Rigidbody>().useGravity = true;
            GetComponent<BasePlayer>().stand();
            setAiBack();
        }
    }

    private void resumeFromAni()
    {
        _ani.playAni("tacle_player_reset", false, delegate()
        {
            GetComponent<BasePlayer>().stand();
            _resumed = true;
        });
    }

    private void setAiBack()
    {
        GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        GetComponent<APlayer>().disableAni = false;
        GetComponent<BasePlayer>().stand();
        EnemeyPlayerAI ai = this.setAI<EnemeyPlayerAI>();
        ai.reactTime = 0;
    }
}
