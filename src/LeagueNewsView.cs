/*
 * Shows a league news panel for the current league data, or goes straight to the league main view
 * when no news text is available. Start clears the conference buff, fills the panel text and hides
 * the bottom area in round 1. close runs only once per panel. When the league has match records it
 * first shows a full-screen ad. It then plays the hide effects and opens the main view after 0.8
 * seconds. showAD alternates which ad manager is tried first, using a static counter shared by
 * every instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeagueNewsView : MonoBehaviour {


    private bool _hiding;

    /// <summary>
    /// Loads the prefab from Resources, instantiates it and returns its LeagueNewsView component,
    /// whose Start then fills the panel.
    /// </summary>
    public static LeagueNewsView create() {
        GameObject prefab = Resources.Load<GameObject>("ui/league/LeagueNewsView");
        GameObject go = GameObject.Instantiate(prefab);
        LeagueNewsView lnv = go.GetComponent<LeagueNewsView>();
        return lnv;
    }

    /// <summary>
    /// Static, so the count carries over between panels; starting at 1 means the first ad tries
    /// UAManager first.
    /// </summary>
    private static int adPoint = 1;

    void Start() {

        LeagueSession.confrenceBuff = ConferenceBuffEnum.NONE;

        LeagueStatusVO vo = CookieForLeague.currentLeagueData;

        string newsTxt = NewsLangConfig.instance.getEnableNews(vo);

        if (!string.IsNullOrEmpty(newsTxt)) {
            Debug.Log(newsTxt);
            transform.Find("Panel/Text").GetComponent<Text>().text = newsTxt;
        }
        else {
            Debug.LogWarning("NO NEWS !");
            LeagueMainView.create();
            // Destroy takes effect at the end of the frame, so the round check below still runs on
            // this object.
            Destroy(gameObject);
        }

        if (vo.round == 1) {
            transform.Find("bottom").gameObject.SetActive(false);
        }

    }

    public void close() {
        // Stops repeated clicks from showing several ads or opening more than one main view.
        if (_hiding) {
            return;
        }

        _hiding = true;

        LeagueStatusVO vo = CookieForLeague.currentLeagueData;
        if (vo.records == null || vo.records.Count == 0) {

        }
        else {
            showAD();

        }
        GetComponentInChildren<UIZoomEffect>().hide(true);
        if (GetComponentInChildren<UISlideEffect>() != null) {
            GetComponentInChildren<UISlideEffect>().hide(false);
        }

        DelayCall.call((p) => {
            LeagueMainView.create();
        }, 0.8f);
    }



    private void showAD() {
        // The order alternates on each call: adPoint 1 (odd) tries UAManager then ADManager, 2
        // tries ADManager then UAManager, and so on. If neither has a full ad loaded, nothing is
        // shown.
        if (adPoint % 2 != 0) {
            if (UAManager.instance != null && UAManager.instance.isFullADLoaded) {
                UAManager.instance.showFullAD();
            }
            else if (ADManager.instance != null && ADManager.instance.isFullADLoaded) {
                ADManager.instance.showFullAD();
            }
            else {

            }
        }
        else {
            if (ADManager.instance != null && ADManager.instance.isFullADLoaded) {
                ADManager.instance.showFullAD();
            }
            else if (UAManager.instance != null && UAManager.instance.isFullADLoaded) {
                UAManager.instance.showFullAD();
            }
            else {

            }
        }
        // Advances even when no ad was shown, so the order still flips on the next call.
        adPoint++;
    }
}
