using UnityEngine;

public class LeagueLeaderboardView : MonoBehaviour
{
	private float hideDuration = 1.1f;

	public static LeagueLeaderboardView create()
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/LeagueLeaderboardView");
		GameObject instance = Instantiate(prefab);
		LeagueLeaderboardView view = instance.GetComponent<LeagueLeaderboardView>();
		
		return view;
	}

	// Use this for initialization
	void Start ()
	{
		// Rows follow the order from StatisticsUtil.getSortedTeams(), which gives each row its
		// position.
		GetComponentInChildren<SimpleVList>().dataProvider = DataProviderUtil.getDataProvier(StatisticsUtil.getSortedTeams());
	}

	public void close()
	{
		GetComponentInParent<UnityEngine.UI.GraphicRaycaster>().enabled = false;
		var slides = GetComponentsInChildren<UISlideEffect>();
		for (int i = 0; i < slides.Length; i++)
		{
			slides[i].hide(false);
		}
		
		var flips = GetComponentsInChildren<FBSocreRenderEffect>();
		for (int i = 0; i < flips.Length; i++)
		{
			flips[i].hide();
		}
		
		GetComponentInChildren<UnityEngine.UI.ScrollRect>().verticalNormalizedPosition = 1f;
		// After the 1.1s hide the hub is created again, as in the history view.
		DelayCall.call(p =>
		               {
			Destroy(gameObject);
			LeagueMainView.create();
		}, hideDuration);
	}
}
