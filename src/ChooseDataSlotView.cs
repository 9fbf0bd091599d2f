/*
 * Lets the player pick a save slot, either to load an existing league or to save a newly set-up
 * one. Start numbers each child slot render by position and gives it that slot's stored league
 * data, or null if the slot is empty. It also titles the panel for load or save. onLoad, onSave
 * and onCancel each play the hide animation, then after hideDuration open the next screen and
 * destroy this view. onSave writes the new league before anything else.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChooseDataSlotView : MonoBehaviour {
    public static ChooseDataSlotView create(bool forLoad)
    {
        GameObject prefab = Resources.Load<GameObject>("ui/league/ChooseDataSlotView");
        GameObject gameObj = GameObject.Instantiate(prefab);
        ChooseDataSlotView view = gameObj.GetComponent<ChooseDataSlotView>();
        view.isForLoad = forLoad;
        return view;
    }

    public bool isForLoad;

    float hideDuration = 0.8f;
	// Use this for initialization
	void Start () {
        //renders 
        DataSlotRender[] renders = GetComponentsInChildren<DataSlotRender>();
        for (int i = 0; i < renders.Length; i++)
        {
            // slotDex follows child order, so the i-th render in the hierarchy maps to slot i.
            renders[i].slotDex = i;
        }

        for (int i=0;i<renders.Length;i++)
        {
            LeagueStatusVO vo = CookieForLeague.getLeagueData(CookieForLeague.getNameBySlotIndex(i));
            if (vo != null)
            {
                renders[i].data = vo;
            }
            else
            {
                renders[i].data = null;
            }


        }

        transform.Find("Panel/top/Text").GetComponent<Text>().text = isForLoad ? LM.getText("forLoad") : LM.getText("forSave");
    }

    public void onLoad(int slotDex)
    {
        hide(SlideDirection.leftToRight);
        DelayCall.call((p) => {

            CookieForLeague.setCurrentLeauge(slotDex);
            LeagueMainView.create();

            Destroy(this.gameObject);
        }, hideDuration);
    }

    public void onSave(int slotDex)
    {
        // The league is built in the chosen slot from the values gathered in InitLeagueSession and
        // made current before the news view opens.
        new InitLeagueStatusCommand().excute(slotDex, InitLeagueSession.teamID, InitLeagueSession.playerName, InitLeagueSession.age, 1,InitLeagueSession.skillType);
        CookieForLeague.setCurrentLeauge(slotDex);
        DelayCall.call((p) => {
            LeagueNewsView.create();
            Destroy(this.gameObject);

        }, hideDuration);

        hide(SlideDirection.leftToRight);
    }

    public void onCancel()
    {
        DelayCall.call((p) => {
            // Cancel returns to the screen that led here: the skill chooser when saving, the
            // create-or-load view when loading.
            if (!isForLoad)
            {
                ChooseSkillView.create();
            }
            else
            {
                LeagueCreateOrLoadView.create();
            }
            Destroy(this.gameObject);

        }, hideDuration);
        hide(SlideDirection.rightToLeft);
    }

    void hide(SlideDirection dir)
    {
        var raycaster = GetComponentInParent<GraphicRaycaster>();
        raycaster.enabled = false;

        UISlideEffect[] effs = GetComponentsInChildren<UISlideEffect>();
        for (int i = 0; i < effs.Length; i++)
        {
            // Effects that enter bottom-to-top leave with their default hide, while all others
            // slide out in the requested direction.
            if (effs[i].showEffect != SlideDirection.bottomToTop)
            {
                effs[i].hide(dir, false);
            }
            else
            {
                effs[i].hide(false);
            }
        }
    }

}
