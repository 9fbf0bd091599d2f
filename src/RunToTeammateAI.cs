/*
 * Makes a player run to the teammate holding the ball and stop beside them in a happy pose.
 */
using UnityEngine;

public class RunToTeammateAI : BaseAI
{
	private bool _canMove = true;

	private void Start()
	{
		base.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
	}
	
	private void Update()
	{
		if (this._canMove)
		{
			float runSpd = 5f;
			base.GetComponent<BasePlayer>().run();
			Vector3 position = GameSession.instance.HoldingBallTeamMate.transform.position;
			float spd = runSpd * 0.95f;
			// Within 1.2 units, movement ends for good: the body turns kinematic, the happy pose
			// plays, and a last velocity of current speed / 5 is set. Otherwise the speed is 4.75.
			if (Vector3.Distance(position, base.transform.position) < 1.2f)
			{
				spd = base.transform.GetComponent<Rigidbody>().velocity.magnitude / 5f;
				this._canMove = false;
				base.GetComponent<BasePlayer>().happy();
				base.GetComponent<Rigidbody>().isKinematic = true;
			}
			Vector3 toMate = position - base.transform.position;
			// Facing uses the unflattened vector, so a height difference tilts the player.
			base.transform.rotation = Quaternion.LookRotation(toMate);
			toMate.y = 0f;
			toMate = toMate.normalized;
			base.transform.GetComponent<Rigidbody>().velocity = toMate * spd;
		}
	}
}
