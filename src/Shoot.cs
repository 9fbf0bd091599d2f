/*
 * Turns a swipe into a kick. shoot maps power and touch offset into a stored impulse and spin,
 * then applies them through realShoot or hands off to the last player's ShootAI. realShoot readies
 * the ball's physics, applies the stored values scaled by skill, and plays a sound and a
 * short-lived effect.
 */
using UnityEngine;
using DG.Tweening;

public class Shoot : MonoBehaviour
{
    Vector3 _force;
    Vector3 _touchPoint;


    float maxForce = 0.6f;
    float maxTorque = 40;

    public void shoot(Vector3 shootDir, float powerPercent, Vector2 touchPoint)
    {
        // Maps 0–1 to 0.3–1, so even the weakest swipe kicks at 30%.
        powerPercent = 0.3f + powerPercent * 0.7f;
        float xFlag = touchPoint.x > 0 ? 1 : -1;
        float yFlag = touchPoint.y > 0 ? 1 : -1;
        touchPoint.x = EaseUtil.SinEaseInout(Mathf.Abs(touchPoint.x), 0, 1, 1) * xFlag;
        // At full power the horizontal offset grows by up to 1.8x.
        touchPoint.x *= 1f + powerPercent * 0.8f;

        // A negative y adds lift of 1.1 times its size, so y -0.5 adds 0.55 up; otherwise a dip
        // grows with power.
        if (touchPoint.y < 0)
        {
            shootDir += -Vector3.up * 1.1f*touchPoint.y;
        }
        else
        {
            shootDir += Vector3.down * powerPercent * 0.25f;
        }



        _force = shootDir * powerPercent * maxForce;
        // Stored so realShoot can apply them whenever it is called, here or from elsewhere.
        _touchPoint = touchPoint;

        if (GameSession.instance.lastHitBallPlayer == null || GameSession.instance.lastHitBallPlayer.GetComponent<ShootAI>() == null)
        {
            realShoot();
        }
        else
        {
            GameSession.instance.lastHitBallPlayer.GetComponent<ShootAI>().shoot();
        }

        GameSession.instance.isPlayingAni = true;
        GameSession.instance.touchedBigBall = true;

    }

    public void realShoot(bool isHead = false)
    {
        GameSession.instance.shooted = true;
        // Lifts the ball to at least 0.33 before release.
        transform.position = new Vector3(transform.position.x, Mathf.Max(0.33f, transform.position.y), transform.position.z);
        GetComponent<Ball>().grounded = false;
        GetComponent<Rigidbody>().isKinematic = false;
        GetComponent<Collider>().enabled = true;

        // Restores the saved velocity and returns early, skipping force, spin, sound and effect.
        if (GameSession.instance.dontCatchBall)
        {
            GetComponent<Rigidbody>().velocity = GameSession.instance.lastBallVel;
            return;
        }
        else
        {
            Vector3 force = _force;
            if (isHead)
            {
                force *= 0.8f;
            }

            force *= SKillDataUtil.powerRatio;
            GetComponent<Rigidbody>().AddForce(force, ForceMode.Impulse);
            float torque = maxTorque;
            // Spin about x is (y+2)*5, so 10 for a centred touch; spin about y is -20 times x, so
            // x 0.5 gives -10.
            GetComponent<Rigidbody>().angularVelocity = new Vector3((_touchPoint.y + 2) * 5, torque * _touchPoint.x * (-0.5f), 0);

            transform.Find("tail").gameObject.SetActive(true);
            GetComponent<Ball>().reset();
        }

        SoundManager.playSound(SoundManager.instance.kickBallSound);


        GameObject prefab = Resources.Load<GameObject>(("prefabs/ShootEffect"));
        GameObject effect = GameObject.Instantiate(prefab);
        effect.transform.position = transform.position;
        Destroy(effect, 1.2f);

        GameSession.instance.kickBallEffect = true;

    }
}
