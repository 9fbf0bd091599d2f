/*
 * Starts a league game from level one. It resets the session fields and lives, resets academy
 * levels, shows the loading screen, and loads KickScene after a 0.08-second delay.
 */
using UnityEngine;

public class StartLeagueKickCommand {	
	public void excute() {
		GameSession.mode = GameMode.LEAGUE;
		GameSession.level = 1;
		GameSession.goalNum = 0;
		GameSession.resetLife();
		GameSession.canUseForceLevel = false;
		GameSession.challengeResult = new System.Collections.Generic.List<bool>();
		GameSession.shownArcadeNewRecord = true;
		GameSession.showBezier = false;
		GameSession.hitBullEyeNum = 0;
		GameSession.isReplay = false;
		
		AcademyLevelManager.reset();
		
		StageLoading.create();
        DelayCall.call(p => {
            UnityEngine.SceneManagement.SceneManager.LoadScene("KickScene");
        }, 0.08f, null);
		// This flag is set at once, before the delayed scene load has run.
		GameSession.kickSceneLoadedBefore = true;		
	}
}
