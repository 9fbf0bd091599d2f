/*
 * Runs one automatic training pass for the current league save. It animates an experience gain
 * worth a random 35 to 49 goals, applies that gain to the saved status, clears the training time
 * and saves. While it is open the skill view's ESC handler is disabled; close restores it,
 * re-enables the skill view's raycaster and refreshes that view.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class AutoTrainView : MonoBehaviour
{
    public static AutoTrainView instance;
    SkillView skillView;

    public static AutoTrainView create(SkillView v)
    {
        GameObject perfab = Resources.Load<GameObject>("ui/league/AutoTrainView");
        GameObject go = Instantiate(perfab);
        AutoTrainView view = go.GetComponent<AutoTrainView>();
        view.skillView = v;
        return view;
    }

	IEnumerator Start()
	{
        instance = this;
        skillView.GetComponentInChildren<BackWhenClickESC>().enabled = false;
        LeagueStatusVO statusVO = CookieForLeague.currentLeagueData;
        GetComponentInChildren<ExpPanel>().setValue(statusVO.exp, 0);
        transform.Find("Panel/Button").GetComponent<Button>().interactable = false;
        yield return new WaitForSeconds(1);
        int goalNum = Random.Range(35, 50);
        int exp = CalExpUtil.getExpByGoals(goalNum);
        // The panel animates from the exp before the gain, and the loop below then applies the
        // gain to the saved data. The button unlocks only when the animation ends.
        GetComponentInChildren<ExpPanel>().setValue(statusVO.exp, exp, ()=>{
            transform.Find("Panel/Button").GetComponent<Button>().interactable = true;


        });

        while (exp > 0)
        {
            statusVO.exp++;
            // Every 100 exp grants one skill point, capped at the maximum, and resets exp to 0.
            // For example, 90 exp plus a gain of 25 gives one point and ends at 15.
            if (statusVO.exp >= 100)
            {
                statusVO.skillPoints++;
                if (statusVO.skillPoints > GameConfig.MAX_SKILL_POINTS)
                {
                    statusVO.skillPoints = GameConfig.MAX_SKILL_POINTS;
                }
                statusVO.exp = 0;
            }
            exp--;


        }

        statusVO.trainingTime = 0;
		CookieForLeague.saveCurrentLeague();
	}

	public void close()
	{
		GetComponentInChildren<UIZoomEffect>().hide(true);
        if (skillView != null)
        {
            skillView.GetComponentInChildren<BackWhenClickESC>().enabled = true;
            skillView.GetComponent<GraphicRaycaster>().enabled = true;
            skillView.refreshView();
        }
	}

	void OnDestroy()
	{
		instance = null;
    }
}
