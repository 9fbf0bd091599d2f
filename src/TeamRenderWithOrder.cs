/*
 * Shows a team's name, standing and icon inside a SwitchTeamView and reports clicks to that parent
 * view.
 */
using UnityEngine;
using UnityEngine.UI;

public class TeamRenderWithOrder : ARender {

	protected override void refreshView(){
		base.refreshView();
		TeamVO vo = data as TeamVO;
		transform.Find("nameTxt").GetComponent<Text>().text = vo.name;
		// Standing is the team's index in the sorted table plus one, so a team absent from the
		// table shows 0.
		transform.Find("orderTxt").GetComponent<Text>().text = LM.getText("teamOrder_",StatisticsUtil.getSortedTeams().FindIndex(p=>p.id==vo.id)+1);
		transform.Find("icon").GetComponent<Image>().sprite = Resources.Load<Sprite>(vo.icon);
	}
	public override void onClickRender(){
		GetComponentInParent<SwitchTeamView>().onChooseTeam(data as TeamVO);
		// Dividing a Color by 1.55 scales all four channels, alpha included, so the item both
		// darkens and fades.
		GetComponent<Image>().color = GetComponent<Image>().color/1.55f;
		SoundManager.playSound(SoundManager.instance.btnClickSound);
	}
}
