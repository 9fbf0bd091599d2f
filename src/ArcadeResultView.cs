/*
 * Shows the result of an academy training run and applies it to the saved league data. Start fills
 * the screen and waits one second. It then turns the session goal count into experience, skill
 * points and counters on the current league record and saves it. The buttons let the player
 * replay, return to the league menu, upload the score through FBManager, open the leaderboard or
 * share.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class ArcadeResultView : MonoBehaviour
{
	private int _score;
	
	public static ArcadeResultView create()
	{
		GameObject prefab = Resources.Load<GameObject>("ui/ArcadeResultView");
		GameObject go = Instantiate(prefab);

		return go.GetComponent<ArcadeResultView>();
	}

	IEnumerator Start()
	{
		LeagueStatusVO statusVO = CookieForLeague.currentLeagueData;
		GetComponentInChildren<ExpPanel>().setValue(statusVO.exp, 0, null);
		// With no training runs left, the run earns nothing and a notice replaces the result text.
		// Otherwise, if goals were scored, the buttons stay locked until the ExpPanel animation
		// callback unlocks them.
		if(statusVO.trainingTime <= 0)
		{
			transform.Find("Panel/ExpPanel/resTxt").GetComponent<Text>().text = LM.getText("tooMuchTrain");
		}
		else if(GameSession.goalNum > 0)
		{
			transform.Find("Panel/btns").GetComponent<CanvasGroup>().interactable = false;
		}
		// The label shows the runs left after this one, floored at zero: trainingTime 3 shows 2,
		// and 0 shows 0.
		transform.Find("Panel/btns/replayBtn/Text").GetComponent<Text>().text = LM.getText("trainAgain_", Mathf.Max(0, statusVO.trainingTime - 1));
		
		this.GetTText("Panel/top/scoreTxt").text = GameSession.goalNum.ToString();
		if(GameSession.goalNum == 0)
		{
			transform.Find("Panel/btns/uploadBtn").GetComponent<Button>().interactable = false;
		}

		yield return new WaitForSeconds(1);

		GAManager.LogEvent("league", "trainGoals", string.Empty, GameSession.goalNum);
		int exp = CalExpUtil.getExpByGoals(GameSession.goalNum);
		if(statusVO.trainingTime <= 0)
		{
			exp = 0;
		}
		GetComponentInChildren<ExpPanel>().setValue(statusVO.exp, exp, ()=>
		                                            {
			transform.Find("Panel/btns").GetComponent<CanvasGroup>().interactable = true;
		});
		// Experience is added one point at a time so each rollover is caught: at 100 it resets to
		// 0 and grants a skill point, capped at MAX_SKILL_POINTS. For example, exp 95 plus 10 ends
		// at exp 5 with one more skill point.
		while(exp > 0)
		{
			statusVO.exp++;
			if(statusVO.exp >= 100)
			{
				statusVO.skillPoints++;
				if (statusVO.skillPoints > GameConfig.MAX_SKILL_POINTS)
				{
					statusVO.skillPoints = GameConfig.MAX_SKILL_POINTS;
				}
				statusVO.exp = 0;
			}
			exp--;
		}

		if(statusVO.bestTrainGoals < GameSession.goalNum)
		{
			statusVO.bestTrainGoals = GameSession.goalNum;
		}
		// A run is spent even when it earned nothing, and the count never goes below zero, while
		// trainTimes counts every run.
		statusVO.trainingTime--;
		if (statusVO.trainingTime < 0)
		{
			statusVO.trainingTime = 0;
		}
		
		statusVO.trainTimes ++;
		
		CookieForLeague.saveCurrentLeague();
	}

	public void onMenu()
	{
		LeagueSession.showTrainView = true;
		SceneManager.LoadScene("LeagueScene");
	}

	public void replay()
	{
		LeagueStatusVO statusVO = CookieForLeague.currentLeagueData;
		// With runs left, replay starts the next run at once; with none, the player must first
		// confirm through an alert, since that run earns no experience.
		if(statusVO.trainingTime > 0)
		{
			Destroy(gameObject);
			new StartAcademyCommand().excute();
		}
		else
		{
			Alert.create(LM.getText("noSPointAlert"), ()=>
			             {
				Destroy(gameObject);
				new StartAcademyCommand().excute();
			}, null, true);
		}
	}

	public void uploadScore()
	{
		transform.Find("Panel/btns/uploadBtn").GetComponent<Button>().interactable = false;
		setScore(GameSession.goalNum);
	}
	private void setScore(int score)
	{
		_score = score;
		// The handler is added only if absent, so repeated uploads do not stack duplicate
		// callbacks.
		if (FBManager.instance.onSetScoreHandler.IndexOf(onSetScore) == -1)
		{
			FBManager.instance.onSetScoreHandler.Add(onSetScore);
		}
		FBManager.instance.FBSetScore(_score);
	}
	
	public void showLeaderboard()
	{
		GetComponentInParent<Canvas>().enabled = false;
		FBLeaderboardView v = FBLeaderboardView.create(()=>
		{
			GetComponentInParent<Canvas>().enabled = true;
			GetComponentInParent<Canvas>().GetComponentInChildren<CanvasGroup>().alpha = 0;
			GetComponentInParent<Canvas>().GetComponentInChildren<CanvasGroup>().DOFade(1, 0.5f);
		});
		v.GetComponent<BaseCanvas>().playSound = false;
	}
	
	private void onSetScore(bool sucess)
	{
		if (sucess)
		{
			GameHint.create(LM.getText("scoreUploadSucess"), Color.green);
			transform.Find("Panel/btns/uploadBtn").GetComponent<Button>().interactable = false;
		}
		else
		{
			GameHint.create(LM.getText("scoreUploadFail"), Color.red);
			transform.Find("Panel/btns/uploadBtn").GetComponent<Button>().interactable = true;
		}
	}

	public void share()
	{
		string title = LM.getText("fbshareTitle_", GameSession.goalNum);
		string desc = LM.getText("fbshareDesc_", GameSession.goalNum);
		FBManager.instance.FBShare(title, desc);
	}

	void OnDestroy()
	{
		var fb = FBManager.instance;
		if(fb != null)
		{
			if (fb.onSetScoreHandler.IndexOf(onSetScore) == -1)
			{
				fb.onSetScoreHandler.Remove(onSetScore);
			}
			if (fb.onSetScoreHandler.IndexOf(onSetScore) != -1)
			{
				fb.onSetScoreHandler.Remove(onSetScore);
			}
		}
	}
}
