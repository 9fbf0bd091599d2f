using UnityEngine;
using UnityEngine.UI;

/// <summary>The league's introduction, shown before a new career: next leads on to InitLeagueView, back returns to the menu.</summary>
public class LeagueTutoView : MonoBehaviour
{
	private float hideDuration = 0.8f;

	public static LeagueTutoView create()
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/LeagueTutoView");
		GameObject go = Instantiate(prefab);
		return go.GetComponent<LeagueTutoView>();
	}

	public void onNext()
	{
		hide();
		DelayCall.call(p =>
		{
			Destroy(gameObject);
			InitLeagueView.create();
		}, hideDuration);
	}

	public void onBack()
	{
		hide();
		DelayCall.call(p =>
		{
			Destroy(gameObject);
			LeagueCreateOrLoadView.create();
		}, hideDuration);
	}

	void hide()
	{
		GetComponent<GraphicRaycaster>().enabled = false;
		GetComponentInChildren<UIZoomEffect>().hide(false);
	}
}
