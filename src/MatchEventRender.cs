using UnityEngine;

/// <summary>One commentary row of a simulated match.</summary>
public class MatchEventRender : MonoBehaviour
{
	public void setData(MatchEventVO vo, string desc, bool isGoalEvent, bool isMissEvent, bool isShootEvent, bool isPreshotEvent)
	{
		throw new System.NotImplementedException();
	}
}
