using UnityEngine;

/// <summary>Moves a player or the keeper toward a target through its Rigidbody and turns it.</summary>
public class PlayerMove : MonoBehaviour
{
	public float rotateSpd = 4;

	/// <summary>
	/// Called every frame: sets the ground velocity toward the target (the fall is kept). Inside
	/// enterRaduis the mover has arrived: IMMDIATELY_STOP stops it, PRE_DECELERATE brakes it, and
	/// it also slows down over the last metres before.
	/// </summary>
	public void moveUpdate(Vector3 target, float maxSpd, float enterRaduis, ArriveMoveEnum arrive, bool keepRotation = false)
	{
		Rigidbody rig = GetComponent<Rigidbody>();
		Vector3 dir = target - transform.position;
		dir.y = 0;
		float dis = dir.magnitude;
		Vector3 vel = rig.velocity;
		if (dis <= Mathf.Max(enterRaduis, 0.1f))
		{
			float keep = arrive == ArriveMoveEnum.IMMDIATELY_STOP ? 0 : 0.8f;
			rig.velocity = new Vector3(vel.x * keep, vel.y, vel.z * keep);
			return;
		}
		float spd = maxSpd;
		if (arrive == ArriveMoveEnum.PRE_DECELERATE)
		{
			spd = Mathf.Min(maxSpd, Mathf.Max(1f, dis - enterRaduis) * 1.5f);
		}
		Vector3 flat = dir / dis * spd;
		rig.velocity = new Vector3(flat.x, vel.y, flat.z);
		if (!keepRotation)
		{
			looAtTarget(target, rotateSpd);
		}
	}

	/// <summary>Turns the body about y toward the target; a player who may not turn (canRotate) keeps his facing.</summary>
	public void looAtTarget(Vector3 target, float turnSpd = -1)
	{
		if (turnSpd < 0)
		{
			turnSpd = rotateSpd;
		}
		APlayer player = GetComponent<APlayer>();
		if (player != null && !player.canRotate)
		{
			return;
		}
		Vector3 dir = target - transform.position;
		dir.y = 0;
		if (dir.sqrMagnitude < 0.0001f)
		{
			return;
		}
		transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(dir), Time.deltaTime * turnSpd);
	}
}
