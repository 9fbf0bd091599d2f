using UnityEngine;

/// <summary>Shows the press-conference button when a conference is offered before this match.</summary>
public class NeedShowConference : MonoBehaviour
{
	public void refreshView(LeagueStatusVO vo, EncounterVO evo)
	{
		throw new System.NotImplementedException();
	}
}
