/*
 * Once the keeper touches ground, stops its motion, plays a reaction clip and disables itself, so
 * the choice is made once.
 */
using UnityEngine;

public class KeeperHappyAI : BaseAI
{
    // Update is called once per frame
    void Update ()
    {
        if ( GetComponent<APlayer>().ground )
        {
            showAni();
            enabled = false;

        }


    }

    void showAni()
    {
        GetComponent<BaseKeeper>().disableAni = true;
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        if ( GameSession.instance.hitKeeper )
        {
            // After a keeper hit, happy2 is played with its flag set half the time, and only when
            // the keeper faces at least partly toward Vector3.back. Otherwise happy plays. Without
            // a keeper hit, end plays.
            if ( Random.Range( 0f, 1f ) < 0.5f && Vector3.Dot( transform.forward, Vector3.back ) >= 0 )
            {
                _ani.playAni( "happy2", true );
            }
            else
            {
                _ani.playAni("happy");
            }
            
        }
        else
        {
            _ani.playAni("end");
        }
    }
}
