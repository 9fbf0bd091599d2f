/*
 * Shows the list of every match result and then hands off to the next league screen. create stores
 * the results, and Start passes them to the child list and titles the view with the current round
 * minus one. close disables input and plays the hide effects. After hideDuration it opens either
 * the season-end view or the news view, then destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AllMatchResultView : MonoBehaviour {
    public static AllMatchResultView create(List<MatchResult> results)
    {
        GameObject prefab = Resources.Load<GameObject>("ui/league/AllMatchResultView");
        GameObject gameObj = GameObject.Instantiate(prefab);
        AllMatchResultView view = gameObj.GetComponent<AllMatchResultView>();
        view.results = results;
        return view;
    }

    List<MatchResult> results;
    float hideDuration = 1f;

    void Start()
    {
        GetComponentInChildren<SimpleVList>().dataProvider = DataProviderUtil.getDataProvier(results);

        var currentLeagueData = CookieForLeague.currentLeagueData;
        transform.Find("top/Text").GetComponent<Text>().text = LM.getText("allMatchResults", (currentLeagueData.round-1).ToString());
    }

    public void close()
    {
        // Input is switched off first so no button can fire again while the hide animation runs.
        GetComponentInParent<GraphicRaycaster>().enabled = false;

        UISlideEffect[] effs = GetComponentsInChildren<UISlideEffect>();
        for (int i = 0; i < effs.Length; i++)
        {
            effs[i].hide(false);
        }

        var flips = GetComponentsInChildren<FBSocreRenderEffect>();
        for (int i = 0; i < flips.Length; i++)
        {
            flips[i].hide();
        }

        // In Unity's normalized vertical scroll position, 1 is the top.
        GetComponentInChildren<ScrollRect>().verticalNormalizedPosition = 1f;

        DelayCall.call((p) => {

            LeagueStatusVO currentLeagueData = CookieForLeague.currentLeagueData;


            if (currentLeagueData.isSeasonEnd)
            {
                SeasonEndView.create(SeasonEndEnum.TEAM);
            }
            else
            {
                LeagueNewsView.create();
            }

            // The conference buff is cleared before this view is destroyed, whichever screen comes
            // next.
            LeagueSession.confrenceBuff = ConferenceBuffEnum.NONE;
            Destroy(this.gameObject);

        }, hideDuration);
    }

}
