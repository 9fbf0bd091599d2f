using UnityEngine;
using UnityEngine.UI;

/// <summary>One kit of the kit list; a click chooses it (ChooseKitView.onSelectKit).</summary>
public class KitRender : ARender
{
	protected override void refreshView()
	{
		base.refreshView();
		GetComponent<Image>().sprite = Resources.Load<Sprite>("kits/" + (int)this.data);
	}

	public override void onClickRender()
	{
		base.onClickRender();
		SendMessageUpwards("onSelectKit", (int)this.data);
	}
}
