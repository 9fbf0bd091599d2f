/*
 * A screen listing saved replays, built from a Resources prefab by create. refreshView handles two
 * cases. Unauthorized builds show a hint and a count of zero. Authorized builds fill the
 * SimpleVList from CookieForReplay.getReplayList. refreshReplayNum writes the count against
 * MAX_REPLAYS and enables Play All only when some file has the current version. playAll and
 * onClose start hide animations, then act after hideDuration through DelayCall. unLock opens a
 * purchase view and subscribes to Purchaser.onDone so that a purchase refreshes the list;
 * OnDestroy unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class ReplayView : MonoBehaviour
{
    public int replayCount = 0;//replay num    

    public static ReplayView create()
    {
        GameObject res = Resources.Load<GameObject>("ui/replay/ReplayView");

        GameObject go = GameObject.Instantiate(res);

        ReplayView view = go.GetComponent<ReplayView>();

        return view;
    }

    void Start()
    {
        Application.targetFrameRate = GameConfig.FRAME_RATE;

        refreshView();
    }

    void onSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == "ReplayScene")
        {
            GetComponent<Canvas>().enabled = true;
        }
    }

    void refreshView()
    {
        if (!Cookie.isAuthorizedVersion)
        {
            transform.Find("Panel/hint2").gameObject.SetActive(true);

            // A zero count makes playAll return without doing anything.
            replayCount = 0;
        }
        else
        {
            transform.Find("Panel/hint2").gameObject.SetActive(false);

            List<ReplaySimpleData> fs = CookieForReplay.getReplayList();

            GetComponentInChildren<SimpleVList>().dataProvider = DataProviderUtil.getDataProvier(fs);

            replayCount = fs.Count;
        }

        refreshReplayNum();
    }

    public void onClose()
    {
        SoundManager.playSound(SoundManager.instance.btnClick);

        hide();

        DelayCall.call(delegate(object p) {
            Destroy(gameObject);
            SceneManager.LoadScene("StartScene");
        }, hideDuration);
    }

    void hide()
    {
        transform.Find("Panel/hint1").gameObject.SetActive(false);
        transform.Find("Panel/hint2").gameObject.SetActive(false);

        // Disabling the raycaster stops further clicks while the view animates away.
        GetComponentInParent<GraphicRaycaster>().enabled = false;

        foreach (UISlideEffect e in GetComponentsInChildren<UISlideEffect>())
        {
            e.hide(false);
        }

        foreach (FBSocreRenderEffect e in GetComponentsInChildren<FBSocreRenderEffect>())
        {
            e.hide();
        }


        GetComponentInChildren<ScrollRect>().verticalNormalizedPosition = 1f;
    }

    float hideDuration
    {
        get
        {
            FBSocreRenderEffect[] es = GetComponentsInChildren<FBSocreRenderEffect>();

            // Allows 0.08 s per row effect, clamped to 0.6–1 s. For example, 5 rows give 0.4 s,
            // raised to 0.6 s; 10 rows give 0.8 s; 20 rows give 1.6 s, capped at 1 s.
            float d = es.Length * 0.08f;           

            d = Mathf.Clamp(d,0.6f,1f);

            return d;
        }
    }
    
    public void playAll()
    {
        if (replayCount <= 0)
        {
            return;
        }
        DelayCall.call(delegate(object p)
        {
            GameSession.mode = GameMode.REPLAY;
            GameSession.isReplay = true;
            new GameObject().AddComponent<ReplayAllControler>();
        },hideDuration);

        SoundManager.playSound(SoundManager.instance.btnClickSound);

        this.hide();      
    }

    public void playSingle(string name)
    {
        ReplayLoader.create(name, delegate (ReplayData p){
            // A null result from the loader leaves this view as it is. Only a loaded replay
            // changes the mode and the scene.
            if(p != null)
            {
                GameSession.mode = GameMode.REPLAY;
                GameSession.isReplay = true;

                ReplayManager.data = p;
                SceneManager.LoadScene("KickScene");
            }
                
        });
    }

    public void onDeleteReplay()
    {
        replayCount--;

        // Keeps the count from going below zero when deletions outnumber the starting count.
        if (replayCount < 0)
        {
            replayCount = 0;
        }

        refreshReplayNum();
    }

    private void refreshReplayNum()
    {
        transform.Find("Panel/top").GetComponentInChildren<Text>().text = LM.getText("replays") + "(" + replayCount + "/" + CookieForReplay.MAX_REPLAYS + ")";

        // Lists the directory again so the playable count reflects files on disk. A row's delete
        // removes its file before calling onDeleteReplay.
        List<ReplaySimpleData> fs = CookieForReplay.getReplayList();

        int avilCount = fs.FindAll(delegate(ReplaySimpleData p) { return p.avialiable; }).Count;

        transform.Find("Panel/bottom/playAllBtn").GetComponent<Button>().interactable = avilCount > 0;

        transform.Find("Panel/hint1").gameObject.SetActive(avilCount <= 0 && Cookie.isAuthorizedVersion);
    }

    public void unLock()
    {
        PurchaseView.create();

        // The handler is added on every unLock call, and OnDestroy removes it once.
        Purchaser.instance.onDone += onPurchased;
    }

    void onPurchased()
    {
        refreshView();
    }

    void OnDestroy()
    {
        Purchaser.instance.onDone -= onPurchased;
    }
}
