/*
 * List item for one language option whose data is the language ID. It shows the name under key
 * lang plus that ID, and the matching icon when the array has one. It highlights itself when the
 * ID is the current language. A click sends onChooseLang with the ID up the hierarchy.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LangRender : ARender
{
    public Sprite[] iconArr;
    protected override void refreshView()
    {
        base.refreshView();
        refresh();
    }

    public void refresh()
    {
        int lanId = (int)this.data;
        GetComponentInChildren<Text>().text = LM.getText("lang"+lanId);
        if(lanId >=0 && lanId < iconArr.Length)
        {
            transform.Find("icon").GetComponent<Image>().sprite = iconArr[lanId];
        }
        if(LM.CURRENT_LANG == lanId)
        {
            GetComponent<Image>().color = new Color(28/255f,141/255f,36/255f);
            transform.Find("selectedImg").gameObject.SetActive(true);
        }
        else
        {
            GetComponent<Image>().color = new Color(0/255f,219/255f,20/255f);
            transform.Find("selectedImg").gameObject.SetActive(false);
        }
    }

    public override void onClickRender()
    {
        base.onClickRender();
        SendMessageUpwards("onChooseLang", (int)this.data);//opt to config view 
    }
}
