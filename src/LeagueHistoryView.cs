using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Lists finished seasons plus the running one, shows career totals, and hands back to
/// LeagueMainView when closed.
/// </summary>
public class LeagueHistoryView : MonoBehaviour
{
	private bool _closed = false;
	private float hideDuration = 1f;

	public static LeagueHistoryView create()
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/LeagueHistoryView");
		GameObject instance = Instantiate(prefab);
		LeagueHistoryView view = instance.GetComponent<LeagueHistoryView>();
		
		return view;
	}

	IEnumerator Start()
	{
		LeagueStatusVO league = CookieForLeague.currentLeagueData;
		
		List<HistroyVO> seasons = new List<HistroyVO>();
		league.histroy.ForEach(p =>
		{
			seasons.Add(p);
		});
		// A retired career has no season in progress, so only unretired careers get a live entry
		// built from the current league state.
		if (!league.retired)
		{
			HistroyVO currentHistroy = MakeHistroyVOUtil.make(league);
			seasons.Add(currentHistroy);
		}
		refreshTotalInfo();
		
		GameObject loadingMask = transform.Find("mask/loading").gameObject;
		loadingMask.SetActive(true);
		loadingMask.GetComponent<CanvasGroup>().DOFade(1f, 0.85f);
		// Waits one frame so the mask is drawn before the list is filled.
		yield return null;
		
		
		// close() may run during the waits; after it, filling the list or flipping would touch
		// views that are being hidden.
		if (!_closed)
		{
			GetComponentInChildren<SimpleVList>().dataProvider = DataProviderUtil.getDataProvier(seasons);
			yield return new WaitForSeconds(1.15f);
		}

		if (!_closed)
		{
			// Opens on the last entry, the current season or, once retired, the final one.
			GetComponentInChildren<ViewFlipper>().currentRenderDex = seasons.Count - 1;
		}
		
		// Runs even after close() so the loading mask never stays up.
		loadingMask.SetActive(false);
	}

	private void refreshTotalInfo()
	{
		TotalLeagueRecordInfo info = StatisticsUtil.getTotalRecordInfo();
		Transform infoGroup = transform.Find("totalInfo");
		infoGroup.Find("cupInfo/text").GetComponent<Text>().text = "x" + info.champions;
		infoGroup.Find("scorerInfo/text").GetComponent<Text>().text = "x" + info.topScorers;
		infoGroup.Find("infoTxt").GetComponent<Text>().text = LM.getText("totalInfo_", info.matchs, info.goals, info.assists);
		
		string[] namesArr = LM.getText("leagueTotalRank").Split('|');
		int rankIndex = StatisticsUtil.getRank(info);
		// Clamps to the last rank name, so a rank index beyond the localized list shows the top
		// name instead of throwing.
		if (rankIndex >= namesArr.Length)
		{
			rankIndex = namesArr.Length - 1;
		}
		infoGroup.Find("rankPanel/rankTxt").GetComponent<Text>().text = namesArr[rankIndex].ToUpper();
		// The star bar is 1-based, so rank index 0 shows one star.
		infoGroup.Find("rankStar").GetComponent<DifficultyBar>().difficulty = rankIndex + 1;
		
	}

	public void close()
	{
		_closed = true;
		foldAllRenders();
		GetComponentInParent<GraphicRaycaster>().enabled = false;
		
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
		
		// Resets the scroll to the top so the list starts there if this screen is built again.
		GetComponentInChildren<ScrollRect>().verticalNormalizedPosition = 1f;
		// hideDuration (1s) lets the hide effects finish before the hub is rebuilt.
		DelayCall.call(p =>
		               {
			Destroy(gameObject);
			LeagueMainView.create();
		}, hideDuration);
	}

	public void foldAllRenders()
	{
		LeagueHistoryRender[] renders = GetComponentsInChildren<LeagueHistoryRender>();
		foreach (LeagueHistoryRender r in renders)
		{
			r.hide();
		}
	}
}
