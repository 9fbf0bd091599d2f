/*
 * Eases a rigidbody's spin from zero to targetAngleVel over 0.2 seconds, then removes itself. A
 * collision with anything off the ground layer removes it early and leaves the spin to physics.
 */
using UnityEngine;

public class SetAngleVel : MonoBehaviour
{

    float totalTime = 0.2f;
    float _startTime;
    Rigidbody _rig;
    public Vector3 targetAngleVel = new Vector3();

    void Start()
    {
        _startTime = Time.time;
        _rig = GetComponent<Rigidbody>();
        _rig.angularVelocity = Vector3.zero;

    }

    void FixedUpdate()
    {
        float percent = (Time.time - _startTime) / totalTime;
        // Past 0.2 seconds the last step lands exactly on the target before the component is
        // removed.
        if (percent > 1)
        {
            percent = 1;
            Destroy(this);
        }
        // Lerps from the current value, so progress compounds: at 0.1 seconds it covers half of
        // whatever gap remains.
        _rig.angularVelocity = Vector3.Lerp(_rig.angularVelocity, targetAngleVel, percent);
    }


    void OnCollisionEnter(Collision collision)
    {
        foreach (ContactPoint contact in collision.contacts)
        {
            if (contact.otherCollider.gameObject.layer != LayerMask.NameToLayer("ground"))
            {
                Destroy(this);
                break;
            }
        }
    }

}
