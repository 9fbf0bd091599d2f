/*
 * Backward jump reaction. It turns the keeper against the ball's flat travel, lifts it slightly,
 * frees all rotation, spins it about its right axis and launches it with startVel. It keeps the
 * base landing cycle, switches to jumpBack_end once tilted past 80 degrees, and counts as down
 * after 1.5 s at the latest.
 */
using UnityEngine;

public class KeeperJumpBackAI : KeeperFlyAI
{
    protected string aniName = "jumpBack";
    public Vector3 startVel;
    bool freezeRotateZ;

    protected override void Start()
    {
        Vector3 rigVel = _ball.GetComponent<Rigidbody>().velocity;
        rigVel.y = 0;
        // Makes the flat ball velocity point away from Vector3.back, so LookRotation(-rigVel)
        // turns the keeper toward the back side. A zero vector uses forward.
        if (Vector3.Dot(Vector3.back, rigVel) > 0)
        {
            rigVel *= -1;
        }

        if (rigVel.sqrMagnitude == 0)
        {
            rigVel = Vector3.forward;
        }

        GetComponent<Rigidbody>().angularVelocity = Vector3.zero;

		// Also saved as orgRoration, so reset restores this heading rather than a plain
		// back-facing one.
		orgRoration = transform.rotation = Quaternion.LookRotation(-rigVel);

        GetComponent<Rigidbody>().MovePosition(transform.position + Vector3.up * 0.05f );

        _ani.playAni(aniName);
        var piece = transform.Find("body/" + aniName);

        init();

        // Runs after init, so _rig is set. Dropping all constraints makes isFlyed read true.
        _rig.constraints = RigidbodyConstraints.None;
        _rig.angularVelocity = Vector3.zero;
        _rig.velocity = Vector3.zero;
        

        Vector3 angleVel = transform.rotation * new Vector3(1, 0 ,0);
        // Spin of 1.65–2 about the negated right axis of the new heading.
        _rig.angularVelocity = -angleVel.normalized * Random.Range(1.65f, 2f);
        // Read after the spin is set, so the z sign of this new spin picks the mirroring.
        piece.transform.localScale = new Vector3(getAniScale(), 1, 1);
        GetComponent<Collider>().enabled = false;

        _rig.velocity = startVel;
        
    }
    float getAniScale()
    {
        return GetComponent<Rigidbody>().angularVelocity.z > 0 ? -1 : 1;
    }

    protected override void Update()
    {
        base.Update();

        if (Time.time - _startTime > 0.1f )
        {
            float angle = Vector3.Angle(Vector3.up, transform.up);
            if (Mathf.Abs(angle) > 80)
            {
                freezeRotateZ = true;
                _ani.playAni("jumpBack_end");
            }
        }
    }

    protected override bool isCompleteDown
    {
        get
        {
            if ( Time.time - _startTime > 1.5f )
            {
                return true;
            }
            return base.isCompleteDown;
        }
    }

    /// <summary>
    /// Re-enables the collider that Start turned off.
    /// </summary>
    private void OnDestroy()
    {
        GetComponent<Collider>().enabled = true;
    }
}
