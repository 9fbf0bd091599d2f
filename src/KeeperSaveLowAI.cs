/*
 * Low save. It mirrors save_low toward where the ball will cross the keeper's plane and turns the
 * keeper halfway between facing the ball and facing back. It drops gravity, collider and shadow
 * while damping motion each physics step. After the clip it waits 0.5 s, plays getup, restores
 * those components and returns to KeeperAI.
 */
using UnityEngine;

class KeeperSaveLowAI : BaseAI
{
    void Start()
    {
        transform.Find("body/save_low").localScale = new Vector3(getScaleX(), 1, 1);

        GetComponent<BaseKeeper>().disableAni = true;
        _ani.playAni("save_low", false, onAniPlayed);

        Vector3 dist = _ball.transform.position - transform.position;
        dist.y = 0;

        Quaternion orgR = Quaternion.LookRotation(dist);
        Quaternion r = Quaternion.LookRotation(Vector3.back);
        // Lerp at 0.5 gives the rotation midway between the two.
        transform.rotation = Quaternion.Lerp(orgR, r, 0.5f);

        GetComponent<Rigidbody>().useGravity = false;
        GetComponent<Collider>().enabled = false;
        GetComponent<SimpleShadow>().enabled = false;
    }

    /// <summary>
    /// Casts the ball's velocity ray onto the plane through the keeper facing Vector3.back. A
    /// crossing point on the keeper's right side gives -1, otherwise 1.
    /// </summary>
    float getScaleX()
    {
        Vector3 dist = _ball.transform.position - transform.position;
        dist.y = 0;
        Plane plane = new Plane(Vector3.back, transform.position);
        Ray r = new Ray(_ball.transform.position, _ball.GetComponent<Rigidbody>().velocity);
        float hitpoint;
        plane.Raycast(r, out hitpoint);

        Vector3 hitPos = r.GetPoint(hitpoint);
        Vector3 kDist = hitPos - transform.position;

        return Vector3.Dot(transform.right, kDist.normalized) > 0 ? -1 : 1;
    }

    void onAniPlayed()
    {
        delayTo(getUp, 0.5f);
    }

    void getUp()
    {
        _ani.playAni("getup", false, resetAI);
    }

    void resetAI()
    {
        GetComponent<Rigidbody>().useGravity = true;
        GetComponent<Collider>().enabled = true;
        GetComponent<SimpleShadow>().enabled = true;
        setAI<KeeperAI>();
    }

    void FixedUpdate()
    {
        // Each fixed step clears the spin and keeps 85% of velocity. Speed 10 falls under 2 after
        // ten steps (10 × 0.85^10 ≈ 1.97).
        GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        GetComponent<Rigidbody>().velocity *= 0.85f;
    }
}
