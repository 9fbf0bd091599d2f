using UnityEngine;

/// <summary>Moves a player or the keeper toward a target through its Rigidbody and turns it.</summary>
public class PlayerMove : MonoBehaviour
{
	public float rotateSpd = 4;

	public void moveUpdate(Vector3 target, float maxSpd, float enterRaduis, ArriveMoveEnum arrive, bool keepRotation = false)
	{
		throw new System.NotImplementedException();
	}

	public void looAtTarget(Vector3 target, float turnSpd = -1)
	{
		throw new System.NotImplementedException();
	}
}
