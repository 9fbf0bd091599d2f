/*
 * Shows a team as its icon sprite and, on click, sends onSelectTeam with the team up the
 * hierarchy, requiring no receiver.
 */
using UnityEngine;
using UnityEngine.UI;

class TeamRender : ARender
{
	public override void onClickRender ()
	{
		base.onClickRender ();
		SendMessageUpwards ("onSelectTeam",data as TeamVO,SendMessageOptions.DontRequireReceiver);
	}
	
	protected override void refreshView ()
	{
		TeamVO vo = data as TeamVO;
		GetComponent<Image>().sprite = Resources.Load<Sprite>(vo.icon);
	}

}
