/*
 * Starts challenge mode at the first level of a page, resets lives and results, and loads
 * KickScene, going through the loading screen and a 0.1 s delay the first time.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class StartChallengeCommand
{
	public void excute(int pageID)
	{
		List<LevelData> dataByPage = LevelManager.instance.getDataByPage(pageID);
		GameSession.mode = GameMode.CHALLANGE;
		// The page must list at least one level; an empty list throws.
		GameSession.level = dataByPage[0].level;
		GameSession.resetLife();
		GameSession.canUseForceLevel = false;
		GameSession.isReplay = false;
		GameSession.challengeResult = new List<bool>();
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
				}, 0.1f, null);
			GameSession.kickSceneLoadedBefore = true;
		}
	}
}
