/*
 * Shows which teams joined and which left the league for the new season, then hands over to
 * LeagueMainView. create stores both team id lists and a status. Start reads the current league
 * data, gets the differences through SetTeamsUtil and fills the child renders. onOk closes the
 * panel and opens the main view one second later.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class NewTeamsView : MonoBehaviour
{
	public List<int> oldTeams = new List<int>();
	public List<int> newTeams = new List<int>();
	public int status;
	
	public static NewTeamsView create(List<int> oldTeams, List<int> newTeams, int status)
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/NewTeamsView");
		GameObject go = Instantiate(prefab);
		
		NewTeamsView view = go.GetComponent<NewTeamsView>();
		view.oldTeams = oldTeams;
		view.newTeams = newTeams;
		view.status = status;
		return view;
	}

	void Start()
	{
		LeagueStatusVO statusVO = CookieForLeague.currentLeagueData;
		// A retired career or a status of -1 skips this screen and goes straight to the main view.
		if(statusVO.retired || status == -1)
		{
			LeagueMainView.create();
			Destroy(gameObject);
			return;
		}

		transform.Find("Panel/list/top/Text").GetComponent<Text>().text = LM.getText("season_", statusVO.season);
		
		GetComponentInChildren<DifficultyBar>().difficulty = statusVO.difficulty;

		
		List<int> addedTeamIds = SetTeamsUtil.getAddedTeams(oldTeams, newTeams);
		List<int> removedTeamIds = SetTeamsUtil.getRemovedTeams(oldTeams, newTeams);
		
		List<TeamVO> res = new List<TeamVO>();
		// Added teams are ordered by strength, strongest first; teams of strength 90 and 80 show
		// as 90 then 80. Removed teams follow in the order SetTeamsUtil returned them.
		addedTeamIds.Sort((p1, p2)=>
		{
			if (TeamsConfigProxy.instance.getTeamVOByID(p1).strength > TeamsConfigProxy.instance.getTeamVOByID(p2).strength)
			{
				return -1;
			}
			else if (TeamsConfigProxy.instance.getTeamVOByID(p1).strength < TeamsConfigProxy.instance.getTeamVOByID(p2).strength)
			{
				return 1;
			}
			return 0;
		});
		addedTeamIds.ForEach(p=>res.Add(TeamsConfigProxy.instance.getTeamVOByID(p)));
		removedTeamIds.ForEach(p=>res.Add(TeamsConfigProxy.instance.getTeamVOByID(p)));
		
		ARender[] renders = GetComponentsInChildren<ARender>();
		// Each render takes the team at its index; renders past the end of the list are hidden.
		for(int i = 0;i < renders.Length;i++)
		{
			if(i < res.Count)
			{
				renders[i].transform.Find("icon").GetComponent<Image>().sprite = Resources.Load<Sprite>(res[i].icon);
				renders[i].transform.Find("Text").GetComponent<Text>().text = res[i].name;
				renders[i].transform.Find("bg").gameObject.SetActive(res[i].isSpecialTeam);
				renders[i].gameObject.SetActive(true);
			}
			else
			{
				renders[i].gameObject.SetActive(false);
			}
		}
	}

	public void onOk()
	{
		SoundManager.playSound(SoundManager.instance.btnClickSound);
		GetComponentInChildren<UIZoomEffect>().hide();
		DelayCall.call(p=>
		{
			LeagueMainView.create();
		}, 1);
	}
}
