using UnityEngine;

/// <summary>One kit of the kit list; a click chooses it (ChooseKitView.onSelectKit).</summary>
public class KitRender : ARender
{
	public override void onClickRender()
	{
		throw new System.NotImplementedException();
	}
}
