using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class LeagueKitsView : MonoBehaviour
{
	// Use this for initialization
	IEnumerator Start () {
		yield return null;
		
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		// With the season over there is no next fixture to take kits from.
		if (vo.isSeasonEnd == true) yield break;
		EncounterVO evo = EncounterUtil.getEncounterVO(vo.myTeam, vo.round);
		
		// The session kits are stored from the player's side; team1 is home in the fixture.
		if (evo.team1 == vo.myTeam)
		{
			LeagueClothesSession.myKit = TeamsConfigProxy.instance.getTeamVOByID(evo.team1).kit;
			LeagueClothesSession.enemeyKit = TeamsConfigProxy.instance.getTeamVOByID(evo.team2).kit;
		}else
		{
			LeagueClothesSession.myKit = TeamsConfigProxy.instance.getTeamVOByID(evo.team2).kit;
			LeagueClothesSession.enemeyKit = TeamsConfigProxy.instance.getTeamVOByID(evo.team1).kit;
		}
		
		// Identical kits are split first: the opponent goes to 8, or to 14 when both already wear
		// 8.
		if (LeagueClothesSession.myKit == LeagueClothesSession.enemeyKit)
		{
			if (LeagueClothesSession.enemeyKit != 8)
			{
				LeagueClothesSession.enemeyKit = 8;
			}else
			{
				LeagueClothesSession.enemeyKit = 14;
			}
		}
		// Each group below counts as clashing with itself; if both kits fall in one group the
		// opponent is switched. Order matters: the 8 set above can be moved to 1 by a later group,
		// e.g. my 5 and their 16 become 8, then 1.
		if (LeagueClothesSession.myKit == 4 || LeagueClothesSession.myKit == 10 || LeagueClothesSession.myKit == 18)
		{
			if (LeagueClothesSession.enemeyKit == 4 || LeagueClothesSession.enemeyKit == 10 || LeagueClothesSession.enemeyKit == 18)
			{
				LeagueClothesSession.enemeyKit = 8;
			}
		}
		if (LeagueClothesSession.myKit == 1 || LeagueClothesSession.myKit == 6 || LeagueClothesSession.myKit == 14 || LeagueClothesSession.myKit == 17 || LeagueClothesSession.myKit == 15)
		{
			if (LeagueClothesSession.enemeyKit == 1 || LeagueClothesSession.enemeyKit == 6 || LeagueClothesSession.enemeyKit == 14 || LeagueClothesSession.enemeyKit == 17 || LeagueClothesSession.enemeyKit == 15)
			{
				LeagueClothesSession.enemeyKit = 8;
			}
		}
		if (LeagueClothesSession.myKit == 5 || LeagueClothesSession.myKit == 8 || LeagueClothesSession.myKit == 16)
		{
			if (LeagueClothesSession.enemeyKit == 5 || LeagueClothesSession.enemeyKit == 8 || LeagueClothesSession.enemeyKit == 16)
			{
				LeagueClothesSession.enemeyKit = 1;
			}
		}
		
		if (LeagueClothesSession.myKit == 3 || LeagueClothesSession.myKit == 8 )
		{
			if (LeagueClothesSession.enemeyKit == 3 || LeagueClothesSession.enemeyKit == 8 )
			{
				LeagueClothesSession.enemeyKit = 1;
			}
		}
		if (LeagueClothesSession.myKit == 2 || LeagueClothesSession.myKit == 13 || LeagueClothesSession.myKit == 20)
		{
			if (LeagueClothesSession.enemeyKit == 2 || LeagueClothesSession.enemeyKit == 13 ||  LeagueClothesSession.enemeyKit == 20 )
			{
				LeagueClothesSession.enemeyKit = 1;
			}
		}
		
		refreshView();
	}

	private void refreshView()
	{
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		if (vo.isSeasonEnd == true) return;
		EncounterVO evo = EncounterUtil.getEncounterVO(vo.myTeam, vo.round);
		int k1;
		int k2;
		if (evo.team1 == vo.myTeam)
		{
			// Maps player/opponent kits back to home (k1) and away (k2) slots.
			k1 = LeagueClothesSession.myKit;
			k2 = LeagueClothesSession.enemeyKit;
		}else
		{
			k2 = LeagueClothesSession.myKit;
			k1 = LeagueClothesSession.enemeyKit;
		}
		
		transform.Find("k1").GetComponent<Image>().sprite = Resources.Load<Sprite>("kits/" + k1);
		transform.Find("k2").GetComponent<Image>().sprite = Resources.Load<Sprite>("kits/" + k2);
		

	}

	public void onChangeKit()
	{
		if (ADManager.instance != null)
		{
			ADManager.instance.bannerVisible = false;
		}
		
		// The kit picker covers this canvas and the banner; both come back in onChooseKitClosed.
		GetComponentInParent<Canvas>().enabled = false;
		ChooseKitView view = ChooseKitView.create(true);
		view.onClose = onChooseKitClosed;
	}

	private void onChooseKitClosed()
	{
		if (ADManager.instance != null)
		{
			ADManager.instance.bannerVisible = true;
		}
		
		GetComponentInParent<Canvas>().enabled = true;
		// Fades the hub canvas in from zero rather than letting it pop back.
		GetComponentInParent<Canvas>().GetComponentInChildren<CanvasGroup>().alpha = 0f;
		GetComponentInParent<Canvas>().GetComponentInChildren<CanvasGroup>().DOFade(1f, 0.5f);
		
		SoundManager.playSound(SoundManager.instance.slide);
		
		// The picker may have changed LeagueClothesSession.myKit, so the sprites are reloaded.
		refreshView();
	}
}
