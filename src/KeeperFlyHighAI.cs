/*
 * High-dive variant: plays fly4, mirrors its body piece by the sign of the z spin, and reuses the
 * base landing cycle without listening for ball hits.
 */
using UnityEngine;

public class KeeperFlyHighAI : KeeperFlyAI
{
    bool _readyToLand;
    protected override void Start()
    {
        _ani.playAni("fly4");
        orgRoration = Quaternion.LookRotation(Vector3.back);
        var piece = transform.Find("body/fly4");
        piece.transform.localScale = new Vector3(getAniScale(), 1, 1);
        init();
    }

    float getAniScale()
    {
        return GetComponent<Rigidbody>().angularVelocity.z > 0 ? -1: 1;
    }


}
