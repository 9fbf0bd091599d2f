/*
 * Plays the late reaction once the keeper lands, mirrored by side relative to the ball, and
 * returns to KeeperAI 0.35 s later whether or not the clip has finished.
 */
using UnityEngine;

public class KeeperLateAI : BaseAI
{
    bool _aniShown;

    void Start()
    {
        GetComponent<APlayer>().disableAni = true;
    }

    void Update()
    {
        // _aniShown keeps showAni to one call.
        if ( !_aniShown )
        {
            if ( GetComponent<APlayer>().ground )
            {
                _aniShown = true;
                showAni();
            }
        }
    }

    void showAni()
    {
        GetComponent<Rigidbody>().angularVelocity *= 0.1f;
        _ani.playAni( "late", false, () =>
        {
            _ani.playAni("end");
        });
        // Scale is 1 when the keeper is right of the ball on x, and -1 otherwise, including when
        // level.
        float scaleX = transform.position.x - _ball.transform.position.x > 0 ? 1 : -1;
        transform.Find("body/late").transform.localScale = new Vector3(scaleX, 1, 1);
        Invoke( "onEnd", 0.35f );
    }

    void onEnd()
    {
        setAI<KeeperAI>();
    }
}
