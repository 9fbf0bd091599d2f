/*
 * One row of the skill panel. Its 1-based position among its siblings picks the label and tutorial
 * texts and is sent upward when add is clicked. SkillView.onClickRenderAdd receives that index and
 * spends a point on the matching skill.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class SkillRender : ARender
{
	private Tweener _tween1;
	private Tweener _tween2;



	public void onClickAdd()
	{
		SendMessageUpwards("onClickRenderAdd",getDex());
		// Setting this key permanently hides the ShowWhenHaveSkillPoints hint.
		PlayerPrefs.SetInt("addSkillPointsTuto",1);
	}
	private int getDex()
	{
		// Returns the 1-based sibling index, or 0 if this transform is not found.
		for (int m = 0;m<transform.parent.childCount;m++)
		{
			if (transform.parent.GetChild(m) == transform)
			{
				return m+1;
			}
		}
		return 0;
	}

	void Start()
	{
		transform.Find ("Panel/Text").GetComponent<Text> ().text = LM.getText("skill" + getDex());
	}

	public void setValue(int value, int points)
	{
		GetComponentInChildren<Slider>().value = value * 1f / GameConfig.MAX_SKILL_POINTS;
		transform.Find ("Panel/Slider/pTxt").GetComponent<Text> ().text = value + "/" + GameConfig.MAX_SKILL_POINTS;
		// The add button is enabled only while the skill is below the cap and points remain.
		GetComponentInChildren<Button>().interactable = value<GameConfig.MAX_SKILL_POINTS && points>0;
	}


	public void showEffect()
	{
		// Stops running scale tweens first so that rapid clicks don't stack them.
		if (_tween1!=null)
		{
			_tween1.Kill(false);
		}
		if (_tween2!=null)
		{
			_tween2.Kill(false);
		}
		// Pops the count text to double size over 0.2 s, then returns it to normal over 0.35 s
		// after a 0.22 s delay.
		_tween1 = transform.Find("Panel/Slider/pTxt").DOScale(2,0.2f);
		_tween2 = transform.Find("Panel/Slider/pTxt").DOScale(1,0.35f).SetDelay(0.22f);;
	
	}

	public void onClickTuto()
	{
		Alert.create (LM.getText("skillTuto" + getDex()),null,null,false);
		SoundManager.playSound (SoundManager.instance.slide);
	}
}
