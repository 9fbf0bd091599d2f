/*
 * Shows a popup describing one achievement. create instantiates the prefab and stores the id and
 * unlock flag, and Start then fills in the name, description, icon and completion label from them.
 * onClose only calls hide on the child zoom effect and does not destroy the object itself.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class AchievementIntroView : MonoBehaviour {
    public static AchievementIntroView create(int id, bool unlock)
    {
        GameObject prefab = Resources.Load<GameObject>("ui/league/AchievementIntroView");
        GameObject gameObj = GameObject.Instantiate(prefab);
        AchievementIntroView view = gameObj.GetComponent<AchievementIntroView>();
        view.id = id;
        view.unlock = unlock;
        return view;
    }

    public Color doneColor;
    public Color unDoneColor;

    int id = 1;
    bool unlock =false;


    void Start()
    {
        // Keys and the icon path are built by appending the id, so id 3 reads acheveName3,
        // acheveDesc3 and achievementicons/3.
        transform.Find("Panel/nameInfo/nameTxt").GetComponent<Text>().text = LM.getText("acheveName" + id);
        transform.Find("Panel/info/descTxt").GetComponent<Text>().text = LM.getText("acheveDesc" + id);

        transform.Find("Panel/info/icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("achievementicons/"+id);

        transform.Find("Panel/done/doneTxt").GetComponent<Text>().color = unlock? doneColor: unDoneColor;

        transform.Find("Panel/done/doneTxt").GetComponent<Text>().text = unlock ?LM.getText("complete") : LM.getText("uncomplete");
    }

    public void onClose()
    {
        GetComponentInChildren<UIZoomEffect>().hide();
    }
}
