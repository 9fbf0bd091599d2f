/*
 * Entry menu of league mode with new, load and continue. Start destroys the view at once to open
 * SkillView when LeagueSession.showTrainView is set, or when a MatchSimulator instance exists.
 * Otherwise it sets league mode. With no last used league it disables continue and load; with one
 * it fills continue with the team icon and progress. Each button slides the panels out, blocks
 * input and opens the next view after one second.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LeagueCreateOrLoadView : MonoBehaviour
{
    float hideDuration = 1f;
    public static LeagueCreateOrLoadView create()
    {
        GameObject prefab = Resources.Load<GameObject>("ui/league/LeagueCreateOrLoadView");
        GameObject go = GameObject.Instantiate(prefab);
        LeagueCreateOrLoadView createOrLoadView = go.GetComponent<LeagueCreateOrLoadView>();
        return createOrLoadView;
    }

    void Start()
    {
        if(LeagueSession.showTrainView){
            Destroy(gameObject);
            SkillView.create();
            // Cleared so the next time this view opens it shows the menu.
            LeagueSession.showTrainView = false;
            return;
        }

        if(MatchSimulator.instance !=null)
        {
            Destroy(gameObject);
            return;
        }
        GameSession.mode = GameMode.LEAGUE;
        //current league bottom
        if(string.IsNullOrEmpty(CookieForLeague.lastUsedLeagueName) )
        {
            transform.Find("Panel/continueBtn").GetComponent<Button>().interactable = false;
			transform.Find("Panel/loadBtn").GetComponent<Button>().interactable = false;
			transform.Find("Panel/continueBtn").gameObject.SetActive(false);
        }
        else
        {
            var vo = CookieForLeague.getLeagueData(CookieForLeague.lastUsedLeagueName);
            if(vo!=null)
            {
                var teamVO = TeamsConfigProxy.instance.getTeamVOByID(vo.myTeam);
                if(teamVO != null)
                {
                    transform.Find("Panel/continueBtn/icon").GetComponent<Image>().sprite = Resources.Load<Sprite>(teamVO.icon);
                    // The round is capped at totalRounds because a finished season leaves it above
                    // that count.
                    transform.Find("Panel/continueBtn/infoTxt").GetComponent<Text>().text = vo.myPlayerName +"  "+LM.getText("roundAndSeasonInfo",vo.season,Mathf.Min(vo.round,TeamsConfigProxy.instance.totalRounds));//current info
                    if(vo.retired)
                    {
                           transform.Find("Panel/continueBtn/infoTxt").GetComponent<Text>().text =  LM.getText("retired");
                    }
                }
                    
            }
            
        }
    }
    public void onNew()
    {
        DelayCall.call(p=>{
            LeagueTutoView.create();
            Destroy(gameObject);
        },hideDuration);
        hide(SlideDirection.leftToRight);
    }

    public void onLoad()
    {
        DelayCall.call(p=>{
            ChooseDataSlotView.create(true);
            Destroy(gameObject);
        },hideDuration);
        hide(SlideDirection.leftToRight);
    }

    public void onContinue()
    {
        if(string.IsNullOrEmpty(CookieForLeague.lastUsedLeagueName) )
        {
            return;
        }

        DelayCall.call(p=>{
            // The league becomes current only inside the delayed call, just before LeagueMainView
            // is created.
            CookieForLeague.setCurrentLeauge(CookieForLeague.lastUsedLeagueName);
            LeagueMainView.create();
            Destroy(gameObject);
        },hideDuration);
        hide(SlideDirection.leftToRight);
    }

    public void hide(SlideDirection dir)
    {
        var slideBg = GetComponentsInChildren<UISlideEffect>();
        for(int i=0;i<slideBg.Length;i++)
        {
            // Panels that slid in from the bottom use the direction-less hide; all others slide
            // out toward dir.
            if(slideBg[i].showEffect != SlideDirection.bottomToTop)
            {
                slideBg[i].hide(dir,false);
            }
            else{
                slideBg[i].hide(false);
            }
        }
        
        // Turning off the raycaster stops further clicks while the slide-out runs.
        GetComponentInParent<GraphicRaycaster>().enabled = false;
    }

    public void close()
    {
        hide(SlideDirection.rightToLeft);
        DelayCall.call(p=>
        {
            Destroy(gameObject);
            SceneManager.LoadScene("StartScene");
        },hideDuration);
    }

}
