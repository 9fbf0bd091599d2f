using UnityEngine;
using System.Collections.Generic;

/// <summary>Who is nearest to the ball, and whom each defender marks; worked out again each frame.</summary>
public class GameStatus : MonoBehaviour
{
	public static GameStatus instance;

	/// <summary>The teammates, nearest to the ball first.</summary>
	public List<GameObject> teamMates = new List<GameObject>();
	private List<GameObject> _enemeys = new List<GameObject>();
	private Transform _ball;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		_ball = GameObject.FindGameObjectWithTag("ball").transform;
		refresh();
	}

	void Update()
	{
		refresh();
	}

	private void refresh()
	{
		if (GameSession.instance == null)
		{
			return;
		}
		teamMates = sortByBallDis(GameSession.instance.teamMates);
		_enemeys = sortByBallDis(GameSession.instance.enemeys);
	}

	private List<GameObject> sortByBallDis(List<GameObject> players)
	{
		List<GameObject> sorted = players.FindAll(p => p != null);
		sorted.Sort((a, b) => (a.transform.position - _ball.position).sqrMagnitude.CompareTo((b.transform.position - _ball.position).sqrMagnitude));
		return sorted;
	}

	/// <summary>0 for the defender nearest to the ball; -1 for one that is not on the pitch's list.</summary>
	public int getNearBallEnemeyOrder(GameObject enemy)
	{
		return _enemeys.IndexOf(enemy);
	}

	/// <summary>0 for the teammate nearest to the ball, the one holding it included.</summary>
	public int getNearBallFriendOrder(GameObject friend)
	{
		return teamMates.IndexOf(friend);
	}

	/// <summary>The teammate this defender marks: the one nearest to him, or null when there is none.</summary>
	public GameObject getFollowTarget(GameObject enemy)
	{
		GameObject target = null;
		float min = float.MaxValue;
		foreach (GameObject mate in teamMates)
		{
			float dis = (mate.transform.position - enemy.transform.position).sqrMagnitude;
			if (dis < min)
			{
				min = dis;
				target = mate;
			}
		}
		return target;
	}
}
