/*
 * Team picker that reports its final choice through a callback when the view is destroyed. Start
 * lists every team that is not special, waits one frame, then selects the starting teamID.
 * onSelectTeam updates the header, the attack, middle and defence sliders, and the highlight on
 * each row. onClose only starts the zoom-out, and OnDestroy passes whichever team is selected at
 * that moment.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SelectTeamView : MonoBehaviour
{
    public static SelectTeamView create(int teamID, Action<TeamVO> callBack)
    {
        GameObject prefab = Resources.Load<GameObject>("ui/league/SelectTeamView");
        GameObject gameObj = GameObject.Instantiate(prefab);
        SelectTeamView view = gameObj.GetComponent<SelectTeamView>();
        view.teamID = teamID;
        view.callBack = callBack;
        return view;
    }

    public Action<TeamVO> callBack;

    public int teamID = 1;

	IEnumerator Start ()
    {
        var arr = TeamsConfigProxy.instance.getTeamList().FindAll((p) => {
            return !p.isSpecialTeam;
        });
        GetComponentInChildren<SimpleVList>().dataProvider = DataProviderUtil.getDataProvier(arr);


        //refresh
        yield return null;

        // This runs one frame after the data provider is set, so the row renders it looks through
        // already exist.
        onSelectTeam(TeamsConfigProxy.instance.getTeamVOByID(teamID));
	}

    public void onSelectTeam(TeamVO vo)
    {
        // The click sound plays only on a change, so reselecting the current team, as Start does,
        // is silent.
        if (teamID != vo.id)
        {
            SoundManager.playSound(SoundManager.instance.btnClick);
        }
        teamID = vo.id;

        Transform top = transform.Find("Panel/top");
        top.Find("icon").GetComponent<Image>().sprite = Resources.Load<Sprite>(vo.icon);
        top.Find("kit").GetComponent<Image>().sprite = Resources.Load<Sprite>("kits/" + vo.kit);
        top.Find("nameTxt").GetComponent<Text>().text = vo.name;

        Slider[] sliders = GetComponentsInChildren<Slider>();
        // Stats are divided by 100 to fit the slider range. The first three sliders in hierarchy
        // order are taken as attack, middle and defence.
        sliders[0].DOValue(vo.attack / 100f, 0.5f);
        sliders[1].DOValue(vo.middle / 100f, 0.5f);
        sliders[2].DOValue(vo.defence / 100f, 0.5f);

        var renders = transform.Find("Panel/mask/list").GetComponentsInChildren<ARender>();
        foreach (var render in renders)
        {
            var data = (render.data as TeamVO);
            if (data.id == vo.id)
            {
                render.onSelect();
            }
            else
            {
                render.onDisSelect();
            }
        }
    }

    public void onClose()
    {
        SoundManager.playSound(SoundManager.instance.btnClickSound);
        GetComponentInChildren<UIZoomEffect>().hide();
    }

    void OnDestroy()
    {
        // The callback is cleared after its one call so it cannot fire twice.
        if (callBack != null)
            callBack(TeamsConfigProxy.instance.getTeamVOByID(teamID));
        callBack = null;
    }
}
