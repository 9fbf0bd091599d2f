using UnityEngine;
using System.Collections.Generic;

/// <summary>Who is nearest to the ball, and whom each defender marks.</summary>
public class GameStatus
{
	public static GameStatus instance = new GameStatus();

	public List<GameObject> teamMates = new List<GameObject>();

	public int getNearBallEnemeyOrder(GameObject enemy)
	{
		throw new System.NotImplementedException();
	}

	public int getNearBallFriendOrder(GameObject friend)
	{
		throw new System.NotImplementedException();
	}

	public GameObject getFollowTarget(GameObject enemy)
	{
		throw new System.NotImplementedException();
	}
}
