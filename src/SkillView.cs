/*
 * The skill-point screen, loaded from a Resources prefab. It shows six SkillRender rows, the
 * training buttons and a rewarded-ad button, and handles training, auto-training, ads, the
 * leaderboard and closing. Each change to league data is saved and followed by refreshView, which
 * also restarts a once-per-second loop that switches between the ad and leaderboard buttons.
 * Training and closing play the hide effects first and act after 0.8 s. _destroyed stops an ad
 * callback that arrives after the view is gone.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

public class SkillView : MonoBehaviour
{
	private Coroutine _cor;
	/// <summary>
	/// Set in OnDestroy so that a late ad callback does nothing.
	/// </summary>
	private bool _destroyed;
	public static SkillView create()
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/SkillView");
		GameObject go = GameObject.Instantiate(prefab);
		SkillView view = go.GetComponent<SkillView>();
		return view;
	}

	void Start()
	{
		refreshView();
		if (ADManager.instance!=null)
		{
			ADManager.instance.bannerVisible = false;
		}
	}

	public void onTrain()
	{
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		// With training time left the academy starts directly; otherwise the player confirms an
		// alert first. Both paths wait 0.8 s while the hide effects play.
		if (vo.trainingTime>0)
		{
			DelayCall.call((object p)=>{
				new StartAcademyCommand().excute();
			},0.8f);
			showHide();
		}
		else
		{
			Alert.create(LM.getText("noSPointAlert"),()=>{
				DelayCall.call((object p)=>{
					new StartAcademyCommand().excute();
				},0.8f);
				showHide();
			},null,true);
		}
		GAManager.LogEvent("league","train","",vo.trainingTime);
	}

	public void onAutoTrain()
	{
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		if (vo.isSkillFull)
		{
			Alert.create(LM.getText("skillFull"),null,null,false);
			return;
		}
		// Unauthorized versions go through AutoTrainPopView, which calls startAutoTrain back.
		if (!Cookie.isAuthorizedVersion)
		{
			AutoTrainPopView.create(startAutoTrain);
		}
		else
		{
			startAutoTrain();
		}

	}

	public void startAutoTrain()
	{
		// Blocks input on this view while AutoTrainView is open.
		GetComponent<GraphicRaycaster>().enabled = false;
		AutoTrainView.create(this);
	}

	public void onWatchAd()
	{
		// Authorized versions get the reward without watching an ad.
		if (Cookie.isAuthorizedVersion)
		{
			onAdComplete();
			GAManager.LogEvent("league","freeAwardAD","",0);
			return;
		}
		Alert.create(LM.getText("watchAdConfirm_",10),()=>{
			if (UAManager.instance!= null && UAManager.instance.isRewardADLoaded)
			{
				UAManager.instance.showRewardAD(onAdComplete);
				GAManager.LogEvent("league","watchAwardAD","",0);
			}
		},null,true);
	}


	private void onAdComplete()
	{
		if (_destroyed)
		{
			return;
		}
		Alert.create(LM.getText("watchAdRewardGot_",10));
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		// Stores the time as seconds since the Unix epoch, measured with the local DateTime.Now.
		TimeSpan ts = DateTime.Now - DateTime.Parse("1970-1-1");
		double seconds = ts.TotalSeconds;
		vo.lastWatchADTime = seconds;
		vo.lastWatchADRound = vo.round;
		// Adds 10 points, capped at the maximum; if the cap were 30, 25 points would become 30.
		vo.skillPoints += 10;
		if (vo.skillPoints > GameConfig.MAX_SKILL_POINTS)
		{
			vo.skillPoints = GameConfig.MAX_SKILL_POINTS;
		}
		CookieForLeague.saveCurrentLeague();
		refreshView();
		GAManager.LogEvent("league","onGetAwardFromAD","",0);

	}

	public void refreshView()
	{
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		transform.Find("Panel/skills").GetChild(0).GetComponentInChildren<SkillRender>().setValue(vo.skill.power,vo.skillPoints);
		transform.Find("Panel/skills").GetChild(1).GetComponentInChildren<SkillRender>().setValue(vo.skill.spin,vo.skillPoints);
		transform.Find("Panel/skills").GetChild(2).GetComponentInChildren<SkillRender>().setValue(vo.skill.drop,vo.skillPoints);
		transform.Find("Panel/skills").GetChild(3).GetComponentInChildren<SkillRender>().setValue(vo.skill.volly,vo.skillPoints);
		transform.Find("Panel/skills").GetChild(4).GetComponentInChildren<SkillRender>().setValue(vo.skill.dribble,vo.skillPoints);
		transform.Find("Panel/skills").GetChild(5).GetComponentInChildren<SkillRender>().setValue(vo.skill.leadership,vo.skillPoints);
		transform.Find("Panel/top/Panel/Text").GetComponent<Text>().text = LM.getText("skillPoints_", " " + vo.skillPoints);
		transform.Find("Panel/btns/train/trainBtn/Text").GetComponent<Text>().text = LM.getText("training_", vo.trainingTime);
		transform.Find("Panel/btns/train/trainBtn/scoreBg/bestScore").GetComponent<Text>().text = "BEST:"+Cookie.bestAcademyGoal;
		// Auto-training needs at least two training sessions.
		transform.Find("Panel/btns/train/autoTrainBtn").GetComponent<Button>().interactable = vo.trainingTime>=2;

		// Stops the previous loop so that only one tick coroutine runs.
		if (_cor!=null)
		{
			StopCoroutine(_cor);
		}
		_cor = StartCoroutine(tick());

	}


	private IEnumerator tick()
	{
		LeagueStatusVO statusVO = CookieForLeague.currentLeagueData;
		Text txt = transform.Find("Panel/btns/adBtn/Text").GetComponent<Text>();
		txt.text = LM.getText("watchAd");
		Button adBtn = transform.Find("Panel/btns/adBtn").GetComponent<Button>();
		Button leaderBoardBtn = transform.Find("Panel/btns/leaderBoardBtn").GetComponent<Button>();
		GameObject fadeEffect = adBtn.transform.Find("fadeInOut").gameObject;
		DateTime time = DateTime.Parse("1970-1-1");
		// Loops until stopped or destroyed. The leaderboard button is shown exactly when the ad
		// button is hidden.
		while(true)
		{
			if (CheckAwardADReady.isReady(statusVO))
			{
				adBtn.gameObject.SetActive(true);
			}
			else
			{
				adBtn.gameObject.SetActive(false);
			}
			leaderBoardBtn.gameObject.SetActive(!adBtn.gameObject.activeSelf);
			yield return new WaitForSeconds(1);
		}
	}

	public void onClickRenderAdd(int dex)
	{
		onAddSkill(dex);
	}

	/// <summary>
	/// skillID runs from 1 to 6, matching the child order power, spin, drop, volly, dribble,
	/// leadership that SkillRender.getDex reports.
	/// </summary>
	public void onAddSkill(int skillID)
	{
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		if (vo.skillPoints <= 0)
		{
			return;
		}
		if (skillID == 1 && vo.skill.power<GameConfig.MAX_SKILL_POINTS)
		{
			vo.skill.power ++;
		}
		if (skillID == 2 && vo.skill.spin<GameConfig.MAX_SKILL_POINTS)
		{
			vo.skill.spin ++;
		}
		if (skillID == 3 && vo.skill.drop<GameConfig.MAX_SKILL_POINTS)
		{
			vo.skill.drop++;
		}
		if (skillID == 4 && vo.skill.volly<GameConfig.MAX_SKILL_POINTS)
		{
			vo.skill.volly ++;
		}
		if (skillID == 5 && vo.skill.dribble<GameConfig.MAX_SKILL_POINTS)
		{
			vo.skill.dribble ++;
		}
		if (skillID == 6 && vo.skill.leadership<GameConfig.MAX_SKILL_POINTS)
		{
			vo.skill.leadership ++;
		}
		vo.skillPoints --;
		CookieForLeague.saveCurrentLeague();
		SoundManager.playSound(SoundManager.instance.addPointSound);
		refreshView();
		transform.Find("Panel/skills").GetChild(skillID-1).GetComponent<SkillRender>().showEffect();
	}

	public void showLeaderBoard()
	{
		// Hides this canvas while the leaderboard is open; on return it re-enables the canvas and
		// fades it in from alpha 0 over 0.5 s.
		GetComponentInParent<Canvas>().enabled = false;
		FBLeaderboardView view = FBLeaderboardView.create(()=>{
			GetComponentInParent<Canvas>().enabled = true;
			GetComponentInParent<Canvas>().GetComponentInChildren<CanvasGroup>().alpha=0;
			GetComponentInParent<Canvas>().GetComponentInChildren<CanvasGroup>().DOFade(1,0.5f);
		});
		view.GetComponent<BaseCanvas>().playSound = false;
	}

	public void onClose()
	{
		showHide();
		// After the 0.8 s hide delay, opens the league main view and destroys this screen.
		DelayCall.call((object p)=>{
			LeagueMainView.create();
			Destroy(gameObject);
		},0.8f);
	}

	private void showHide()
	{
		// Disables input so that no clicks land while the slide and flip effects hide the view.
		GetComponentInParent<GraphicRaycaster>().enabled = false;
		UISlideEffect[] effects = GetComponentsInChildren<UISlideEffect>();
		for (int m = 0;m<effects.Length;m++)
		{
			effects[m].hide(false);
		}
		FBSocreRenderEffect[] flips = GetComponentsInChildren<FBSocreRenderEffect>();
		for (int m = 0;m<flips.Length;m++)
		{
			flips[m].hide();
		}
	}


	private void OnDestroy()
	{
		_destroyed = true;
	}
}
