/*
 * Low-dive variant: plays fly3, mirrors its body piece by the sign of the z spin, and reuses the
 * base landing cycle without listening for ball hits.
 */
using UnityEngine;

public class KeeperFlyLowAI : KeeperFlyAI
{
    protected override void Start()
    {


        _ani.playAni("fly3");
        orgRoration = Quaternion.LookRotation(Vector3.back);

        var piece = transform.Find("body/fly3");
        piece.transform.localScale = new Vector3(getAniScale(), 1, 1);

        init();
    }

    float getAniScale()
    {
        return GetComponent<Rigidbody>().angularVelocity.z > 0 ? -1 : 1;
    }
}
