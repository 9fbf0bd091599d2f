/*
 * Screen for starting a league career: the player picks a team, enters a name and sets an age
 * between 17 and 25. Choosing a team hides this canvas and opens SelectTeamView with onSelectTeam
 * as the callback, which refreshes the team and fades the canvas back in. onNext stores the
 * choices in the static InitLeagueSession, slides the panels out, then destroys itself and opens
 * ChooseSkillView. onPre returns to LeagueCreateOrLoadView the same way.
 */
using DG.Tweening;
using UnityEngine;
using  UnityEngine.UI;
using UnityEngine.SceneManagement;

public class InitLeagueView : MonoBehaviour
{
    public Image selectedTeamIcon;
    public Text teamNameText;
    public InputField nameText;
    public int selectedTeam = 1;

    public InputField ageText;
    public int age = 17;
    private int maxAge = 25;
    private int minAge = 17;
    public Button addAgeBtn;
    public Button reduceAgeBtn;

    /** 消失动画的时间*/
    float hideDuration = 0.8f;

    /// <summary>
    /// Loads the prefab from Resources and returns its InitLeagueView component; Start then fills
    /// the team and age fields.
    /// </summary>
    public static InitLeagueView create()
    {
        var prefab = Resources.Load<GameObject>("ui/league/InitLeagueView");
        var instance = GameObject.Instantiate(prefab);
        var view = instance.GetComponent<InitLeagueView>();
        return view;
    }

    private void Start() 
    {
        nameText.text = string.Empty;
        refreshTeam();
        refreshAge();
    }

    void onSelectTeam(TeamVO teamVO) 
    {
        selectedTeam = (teamVO.id);
        Debug.Log("selected team " + selectedTeam);
        refreshTeam();
        GetComponent<Canvas>().enabled = true;
        SoundManager.playSound(SoundManager.instance.slide,0,1,1);
        GetComponent<CanvasGroup>().alpha = 0;
        GetComponent<CanvasGroup>().DOFade(1,0.5f);
    }

    void refreshTeam()
    {
        selectedTeamIcon.sprite = Resources.Load<Sprite>(TeamsConfigProxy.instance.getTeamVOByID(selectedTeam).icon);
        teamNameText.text = TeamsConfigProxy.instance.getTeamVOByID(selectedTeam).name;
    }

    private void onChooseTeam() {
        SoundManager.playSound(SoundManager.instance.btnClickSound,0,1,1);
        GetComponent<Canvas>().enabled = false;
        SelectTeamView.create(selectedTeam,this.onSelectTeam);
    }

    public void onAddAge()
    {
        age++;
        if(age > maxAge) age = maxAge;
        refreshAge();
    }

    public void onReduceAge()
    {
        age--;
        if(age < minAge) age = minAge;
        refreshAge();
    }

    void refreshAge()
    {
        ageText.text = age.ToString();
        // Each button disables at its bound, e.g. at age 25 only the reduce button stays usable.
        addAgeBtn.interactable = age < maxAge;
        reduceAgeBtn.interactable = age > minAge;
    }

    public void onEndEditAge()
    {
        int readAge;
        // Non-numeric text keeps the current age; numbers are clamped, so typing 40 becomes 25.
        if(!int.TryParse(ageText.text, out readAge)) readAge = age;
        readAge = Mathf.Clamp(readAge, minAge,maxAge);
        age = readAge;
        refreshAge();
    }

    public void onNext()
    {
        // An empty name is not accepted: the field gets a default name and the player has to press
        // next again.
        if(nameText.text == string.Empty)
        {
            nameText.text = "Hunter";
            return;
        }
        InitLeagueSession.teamID = selectedTeam;
        InitLeagueSession.playerName = nameText.text;
        InitLeagueSession.age = age;
        hide(SlideDirection.leftToRight);
        DelayCall.call(p=>
        {
            Destroy(gameObject);
            ChooseSkillView.create();
        },hideDuration);
    }

    public void onPre()
    {
        hide(SlideDirection.rightToLeft);
        DelayCall.call(p=>
        {
            Destroy(gameObject);
            LeagueCreateOrLoadView.create();
        },hideDuration);
    }

    void hide(SlideDirection dir)
    {
        transform.Find("Panel").GetComponent<UISlideEffect>().hide(dir,false);
        transform.Find("btnBg").GetComponent<UISlideEffect>().hide(false);
    }
}

/// <summary>
/// Static hand-off of the new-career choices to later screens; skillType is 1 until something sets
/// it.
/// </summary>
public class InitLeagueSession
{
    public static int teamID;
    public static string playerName;
    public static int age;
    public static int skillType = 1;
}
