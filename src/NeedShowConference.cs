using UnityEngine;

/// <summary>
/// On the hub's conference button: a press conference is held once before each fixture, so the
/// button shows until an answer has set this round's buff.
/// </summary>
public class NeedShowConference : MonoBehaviour
{
	public void refreshView(LeagueStatusVO vo, EncounterVO evo)
	{
		gameObject.SetActive(LeagueSession.confrenceBuff == ConferenceBuffEnum.NONE);
	}
}
