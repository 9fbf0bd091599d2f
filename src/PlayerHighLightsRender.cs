/*
 * Fills a highlights row with the team icon and a localized line naming the player with goals,
 * assists or both.
 */
using UnityEngine;

using UnityEngine.UI;

public class PlayerHighLightsRender : ARender
{
	// Use this for initialization
	void Start ()
	{
		PlayerGoalAndAssitData tar = data as PlayerGoalAndAssitData;
		transform.Find("icon").GetComponent<Image>().sprite = Resources.Load<Sprite>(TeamsConfigProxy.instance.getTeamVOByID(tar.team).icon);
		if(tar.goals > 0 && tar.assist > 0)
		{
			transform.Find("Text").GetComponent<Text>().text = LM.getText("playerGA_ga", tar.name, tar.goals, tar.assist);
		}
		else if(tar.goals > 0)
		{
			transform.Find("Text").GetComponent<Text>().text = LM.getText("playerGA_g", tar.name, tar.goals);
		}
		else
		{
			transform.Find("Text").GetComponent<Text>().text = LM.getText("playerGA_a", tar.name, tar.assist);
		}
	}
}
