/*
 * Screen showing the schedule of one team at a time, with a toggleable list for choosing another
 * team. Start fills the team list, hides it, selects the player's team and loads its schedule.
 * Choosing a team closes the list, stores the team in selectedTeam and runs switchView, which
 * blocks input while the current rows and icon animate out and the schedule is rebuilt. Row
 * renders read selectedTeam from this component. close hides everything, then destroys the screen
 * and opens the league main view after hideDuration.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LeagueScheduleView : MonoBehaviour {

    public SimpleVList teamList;
    public int selectedTeam = 1;
    
    /// <summary>
    /// Base timing for the hide animations. With 1 second, switchView waits 0.8 s, 0.06 s and 1.2 s
    /// (about 2.06 s in total), and close waits 1 s.
    /// </summary>
    private float hideDuration = 1f;

    public static LeagueScheduleView create() {
        GameObject prefab = Resources.Load<GameObject>("ui/league/LeagueScheduleView");
        GameObject go = GameObject.Instantiate(prefab);
        LeagueScheduleView lsv = go.GetComponent<LeagueScheduleView>();
        return lsv;
    }

    private void onSelectTeam(TeamVO teamVO) {
        toggleTeamList();

        // Must be set before switchView calls refreshTeam, because the rebuilt rows read it to
        // pick their colours.
        selectedTeam = teamVO.id;
        Debug.Log("selected team " + selectedTeam);
        StartCoroutine(switchView());
    }

    private IEnumerator switchView() {

        teamList.GetComponentInParent<ScrollRect>().verticalNormalizedPosition = 1f;
        // Blocks clicks until the whole switch sequence finishes, so a second selection cannot
        // start an overlapping coroutine.
        GetComponent<GraphicRaycaster>().enabled = false;

        FBSocreRenderEffect[] flips = GetComponentsInChildren<FBSocreRenderEffect>();
        for (int i = 0; i < flips.Length; ++i) {
            flips[i].hide();
        }

        ShortcutExtensions.DOFade(transform.Find("top/icon").GetComponent<Image>(), 0f, hideDuration - 0.2f);
        yield return new WaitForSeconds(hideDuration - 0.2f);
        // Clearing the data provider first means the refreshTeam call that follows assigns a new
        // list, not an unchanged one.
        transform.Find("mask/list").GetComponent<SimpleVList>().dataProvider = null;

        yield return new WaitForSeconds(0.06f);
        refreshTeam();
        SoundManager.playSound(SoundManager.instance.slide, 0f, 1f, 1f);
        yield return new WaitForSeconds(hideDuration + 0.2f);

        GetComponent<GraphicRaycaster>().enabled = true;
    }

    private void refreshTeam() {
        transform.Find("mask/list").GetComponent<SimpleVList>().dataProvider
            = DataProviderUtil.getDataProvier(StatisticsUtil.getTeamSchedule(selectedTeam));
        transform.Find("top/icon").GetComponent<Image>().sprite = Resources.Load<Sprite>(TeamsConfigProxy.instance.getTeamVOByID(selectedTeam).icon);
        // Alpha is set to 0 before the 1-second fade, so the new icon always fades in from
        // invisible.
        transform.Find("top/icon").GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
        ShortcutExtensions.DOFade(transform.Find("top/icon").GetComponent<Image>(), 1f, 1f);
    }

    public void toggleTeamList() {
        teamList.GetComponentInParent<ScrollRect>().verticalNormalizedPosition = 1f;
        teamList.gameObject.SetActive(!teamList.gameObject.activeSelf);

        // The zoom effect runs only when the list is being shown, and each render gets a random
        // delay.
        if (teamList.gameObject.activeSelf) {
            TeamRender[] trs = teamList.GetComponentsInChildren<TeamRender>();

            for (int i = 0; i < trs.Length; i++) {
                trs[i].GetComponent<UIZoomEffect>().randomDelay = true;
                trs[i].GetComponent<UIZoomEffect>().show();
            }
        }

        SoundManager.playSound(SoundManager.instance.btnClick, 0f, 1f, 1f);
    }

    void Start() {
        teamList.dataProvider = DataProviderUtil.getDataProvier(StatisticsUtil.getCurrentTeamList());
        teamList.gameObject.SetActive(false);
        selectedTeam = CookieForLeague.currentLeagueData.myTeam;
        refreshTeam();
    }

    public void close() {
        // Closes the open team list through toggleTeamList, which also plays the click sound.
        if (teamList.gameObject.activeSelf) {
            toggleTeamList();
        }

        GetComponentInParent<GraphicRaycaster>().enabled = false;

        UISlideEffect[] slides = GetComponentsInChildren<UISlideEffect>();
        for (int i = 0; i < slides.Length; ++i) {
            slides[i].hide(false);
        }

        FBSocreRenderEffect[] flips = GetComponentsInChildren<FBSocreRenderEffect>();
        for (int j = 0; j < flips.Length; ++j) {
            flips[j].hide();
        }

        GetComponentInChildren<ScrollRect>().verticalNormalizedPosition = 1f;

        // Waits hideDuration so the slide and flip effects can finish before the object is
        // destroyed.
        DelayCall.call((p) => {
            Destroy(gameObject);
            LeagueMainView.create();
        }, hideDuration);
    }
}
