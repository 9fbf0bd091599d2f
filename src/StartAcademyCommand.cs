/*
 * Resets the static session for academy level 1 and loads KickScene. The first load shows the
 * loading screen and starts the asynchronous load 0.2 s later.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class StartAcademyCommand
{
	public void excute()
	{
		GameSession.mode = GameMode.ACADEMY;
		GameSession.level = 1;
		GameSession.goalNum = 0;
		GameSession.resetLife();
		GameSession.canUseForceLevel = false;
		GameSession.challengeResult = new List<bool>();
		GameSession.shownArcadeNewRecord = false;
		GameSession.showBezier = false;
		GameSession.hitBullEyeNum = 0;
		GameSession.isReplay = false;
		AcademyLevelManager.reset();
		if (GameSession.kickSceneLoadedBefore)
		{
			SceneManager.LoadScene("KickScene");
		}
		else
		{
			StageLoading.create();
			DelayCall.call(delegate(object p)
				{
					SceneManager.LoadSceneAsync("KickScene");
				}, 0.2f, null);
			// The flag is set at once, before the delayed load begins.
			GameSession.kickSceneLoadedBefore = true;
		}
	}
}
