/*
 * Shows the live goal count in academy mode only, destroying itself in any other mode, and replays
 * the zoom animation from its start whenever the count changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArcadeTxt : MonoBehaviour
{
	public Text txt;
	public Animator _ani;
	private int _lastGoalNum;
	// Use this for initialization
	void Start ()
	{
		if (GameSession.mode != GameMode.ACADEMY)
		{
			Destroy(gameObject);
			return;
		}

		_lastGoalNum = GameSession.goalNum;
		txt.text = GameSession.goalNum.ToString();
	}

	void Update()
	{
		if (GameSession.goalNum != _lastGoalNum)
		{
			txt.text = GameSession.goalNum.ToString();
			if (_ani != null)
			{
				_ani.enabled = true;
				_ani.Play("txtZoom", -1, 0);
			}

			_lastGoalNum = GameSession.goalNum;
		}
	}
}
