/*
 * Fills two lists on Start, top scorers and top assisters, mapping each entry to a row with name,
 * team and one count. Closing turns off taps, starts every slide effect's hide, and after
 * hideDuration seconds destroys the view and opens the league hub.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>The league's top scorers and top assisters, as rows of name, team and count; back returns to the hub.</summary>
public class LeagueScorerView : MonoBehaviour
{
	public SimpleVList scorerList;
	public SimpleVList assistList;

	private float hideDuration = 1.1f;

	public static LeagueScorerView create()
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/LeagueScorerView");
		GameObject instance = Instantiate(prefab);
		return instance.GetComponent<LeagueScorerView>();
	}

	void Start()
	{
		scorerList.dataProvider = DataProviderUtil.getDataProvier(StatisticsUtil.getTopScores().ConvertAll(p =>
			new PlayerGoalAndAssitData { name = p.name, team = p.team, goals = p.goals }));
		assistList.dataProvider = DataProviderUtil.getDataProvier(StatisticsUtil.getTopAssister().ConvertAll(p =>
			new PlayerGoalAndAssitData { name = p.name, team = p.team, assist = p.assits }));
	}

	public void close()
	{
		// Taps are refused while the slide-out plays, so close cannot start twice.
		GetComponent<GraphicRaycaster>().enabled = false;
		UISlideEffect[] slides = GetComponentsInChildren<UISlideEffect>();
		for (int i = 0; i < slides.Length; i++)
		{
			slides[i].hide(false);
		}
		// DelayCall runs from its own lasting object, so this callback still fires although it
		// destroys the view that scheduled it.
		DelayCall.call(p =>
		{
			Destroy(gameObject);
			LeagueMainView.create();
		}, hideDuration);
	}
}
