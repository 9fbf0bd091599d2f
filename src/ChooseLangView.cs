/*
 * Language picker. Start feeds the list one index per entry of LM.LANG_ARR, so each row shows a
 * language by its position. Choosing one switches the language, starts the close, and refreshes
 * every LangRender so visible labels update at once. onClose zooms out and reopens the start page
 * after 0.8 seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChooseLangView : MonoBehaviour {
    public static ChooseLangView create()
    {
        GameObject prefab = Resources.Load<GameObject>("ui/league/ChooseLangView");
        GameObject gameObj = GameObject.Instantiate(prefab);
        ChooseLangView view = gameObj.GetComponent<ChooseLangView>();
        return view;
    }

	// Use this for initialization
	void Start () {
        List<int> arr = new List<int>();
        for (int i = 0; i < LM.LANG_ARR.Length; i++)
        {
            arr.Add(i);
        }
        transform.GetComponentInChildren<SimpleVList>().dataProvider = DataProviderUtil.getDataProvier(arr);
    }

    public void onChooseLang(int langID)
    {
        new SwitchLangCommand().excute(langID);
        onClose();
        Debug.Log("chooseLang "+langID);
        SoundManager.playSound(SoundManager.instance.btnClickSound);

        LangRender[] renders = GetComponentsInChildren<LangRender>();
        for (int i = 0; i < renders.Length; i++)
        {
            renders[i].refresh();
        }

    }

    public void onClose()
    {
        GetComponentInChildren<UIZoomEffect>().hide();
        DelayCall.call((p) => {
            StartPageView.create();
        },0.8f);
    }
}
