/*
 * Lets the player pick one of four basic skill presets while setting up a new league. Setting
 * choosedSkillType records it in InitLeagueSession, animates the six skill sliders to that preset
 * and highlights the matching panel. Start selects type 1, so the session always holds a value.
 * onNext moves on to the save-slot chooser and onPrev goes back to InitLeagueView, each after
 * hideDuration.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ChooseSkillView : MonoBehaviour {
    public static ChooseSkillView create()
    {
        GameObject prefab = Resources.Load<GameObject>("ui/league/ChooseSkillView");
        GameObject gameObj = GameObject.Instantiate(prefab);
        ChooseSkillView view = gameObj.GetComponent<ChooseSkillView>();
        return view;
    }

    int _choosedSkillType = 1;
    public int choosedSkillType
    {
        get { return _choosedSkillType; }
        // Every assignment, even of the current value, reruns both refreshes.
        set
        {
            InitLeagueSession.skillType = value;
            _choosedSkillType = value;
            refreshSkills();
            refreshRenders();
        }
    }
    float hideDuration =0.8f;

	// Use this for initialization
	void Start () {
        choosedSkillType = 1;
	}

    public void onChooseSkillType(GameObject target)
    {
        SoundManager.playSound(SoundManager.instance.btnClick);
        // Sibling order gives the type, with the first panel as type 1, so reordering the panels
        // changes which preset each one picks.
        int index = target.transform.GetSiblingIndex()+1;
        choosedSkillType = index;
    }

    void refreshRenders()
    {
        Transform panels = transform.Find("Panel/panel");
        // Expects exactly four panel children; child i is highlighted when i+1 equals the chosen
        // type.
        for (int i=0;i<4;i++)
        {
            var choosedComp = panels.GetChild(i).Find("choosed").GetComponent<Image>();
            choosedComp.enabled = (i+1)==choosedSkillType;
        }
    }

    void refreshSkills()
    {
        Transform skillsTransform = transform.Find("Panel/skills");

        List<int> skills = BasicSkillTypes.getSkillsByType(choosedSkillType);
        for (int i = 0; i < 6; i++)
        {
            skillsTransform.GetChild(i).GetComponentInChildren<Text>().text = LM.getText("skill" + (i + 1));

            Slider slider = skillsTransform.GetChild(i).GetComponentInChildren<Slider>();
            // Each preset value is scaled to 0..1 by GameConfig.MAX_SKILL_POINTS and tweened over
            // 0.5 seconds.
            float percent = skills[i] *1f / GameConfig.MAX_SKILL_POINTS;
            slider.DOValue(percent, 0.5f);
        }
    }

    public void onSkillClick(GameObject target)
    {
        // Sibling index plus one picks the help text, so the third skill shows skillTuto3.
        int index = target.transform.GetSiblingIndex()+1;
        Alert.create(LM.getText("skillTuto"+index),null,null,false);
        SoundManager.playSound(SoundManager.instance.btnClickSound);
    }

    public void onNext()
    {
        hide(SlideDirection.leftToRight);
        DelayCall.call((p) => {
            Destroy(this.gameObject);

            ChooseDataSlotView.create(false);
            
        }, hideDuration);

        SoundManager.playSound(SoundManager.instance.btnClickSound);
    }

    public void onPrev()
    {
        hide(SlideDirection.rightToLeft);
        DelayCall.call((p) => {
            Destroy(this.gameObject);
            InitLeagueView.create();
        }, hideDuration);
    }

    void hide(SlideDirection dir)
    {
        transform.Find("Panel").GetComponent<UISlideEffect>().hide(dir, false);
        transform.Find("btnBg").GetComponent<UISlideEffect>().hide(false);
    }
	
}
