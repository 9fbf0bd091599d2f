/*
 * Team list item that shows the icon on a child, forwards clicks as onSelectTeam up the hierarchy
 * and marks selection with a background image.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

class TeamRenderForStartLeague : ARender
{
	public override void onClickRender ()
	{
		base.onClickRender ();
		SendMessageUpwards ("onSelectTeam",data as TeamVO,SendMessageOptions.DontRequireReceiver);
	}
	
	protected override void refreshView ()
	{
		TeamVO vo = data as TeamVO;
		transform.Find("icon").GetComponent<Image>().sprite = Resources.Load<Sprite>(vo.icon);
	}

	public override void onSelect ()
	{
		// Starts the background fully transparent and fades its alpha to 1 over one second with
		// DOTween; deselecting hides it at once.
		this.transform.Find("bg").GetComponent<Image>().enabled = true;
		this.transform.Find("bg").GetComponent<Image>().color=new Color(0,0,0,0);
		this.transform.Find("bg").GetComponent<Image>().DOFade(1,1f);
	}

	public override void onDisSelect ()
	{
		this.transform.Find("bg").GetComponent<Image>().enabled = false;
	}
}
