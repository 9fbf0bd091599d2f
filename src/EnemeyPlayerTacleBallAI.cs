/*
 * Stops the player, faces the ball and plays the tackle-ball animation, mirrored and turned 45°
 * toward whichever side the ball is moving. It also flags that an enemy tackled the ball. After
 * 0.5 s, and once the shot is live, it stands the player back up and returns to EnemeyPlayerAI
 * with zero reaction time.
 */
using UnityEngine;

internal class EnemeyPlayerTacleBallAI : BaseAI
{
    private bool _resumed;

    private void Start()
    {
        _ani.playAni("tacleBall", false, null);
        GetComponent<APlayer>().disableAni = true;
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        // Invoke finds the method by name, so renaming resumeFromAni silently breaks the resume.
        Invoke("resumeFromAni", 0.5f);
        Vector3 ballPos = _ball.transform.position;
        Vector3 playerPos = transform.position;
        Vector3 dir = ballPos - playerPos;
        dir.y = 0;
        transform.rotation = Quaternion.LookRotation(dir);
        
        Vector3 vel = _ball.GetComponent<Rigidbody>().velocity;
        // Crossing the flat facing direction with up gives a sideways axis, and the sign of the
        // ball velocity along it picks the side. A positive sign mirrors the sprite with x-scale
        // -1 and turns +45°.
        Vector3 pendiculation = Vector3.Cross(dir, Vector3.up);
        if (Vector3.Dot(pendiculation, vel) > 0)
        {
            _ani.transform.Find("tacleBall").localScale = new Vector3(-1, 1, 1);
            transform.localRotation = transform.localRotation * Quaternion.Euler(0, 45, 0);
        }
        else
        {
            _ani.transform.Find("tacleBall").localScale = new Vector3(1, 1, 1);
            transform.localRotation = transform.localRotation * Quaternion.Euler(0, -45f, 0f);
        }

        GameSession.instance.enemeyTacledBall = true;
    }

    private void resumeFromAni()
    {
        _resumed = true;
    }

    private void Update()
    {
        if (!_resumed){return;}
        if (!GameSession.instance.shooted){return;}
        // Both the 0.5 s delay and a live shot are needed before recovering.
        this.setAiBack();
    }

    private void setAiBack()
    {
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        GetComponent<APlayer>().disableAni = false;
        GetComponent<BasePlayer>().stand();
        EnemeyPlayerAI ai = this.setAI<EnemeyPlayerAI>();
        ai.reactTime = 0;
    }
}
