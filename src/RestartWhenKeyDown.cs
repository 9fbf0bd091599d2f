/*
 * Debug keys. Space restarts the current level by resetting mode-specific state and reloading
 * KickScene. N resets academy state, advances GameSession.level and reloads the same scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RestartWhenKeyDown : MonoBehaviour
{
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (GameSession.mode == GameMode.ACADEMY)
            {
                AcademyLevelManager.reset();
            }

            // League regeneration needs stored league data; without it only the common
            // LevelManager reset runs.
            if (CookieForLeague.currentLeagueData != null && GameSession.mode == GameMode.LEAGUE)
            {
                LeagueLevelManager.generate(false, false, false, CookieForLeague.currentLeagueData.difficulty, false, false);
            }
            LevelManager.instance.reset();
            SceneManager.LoadScene("KickScene");
        }


        if (Input.GetKeyDown(KeyCode.N))
        {
            AcademyLevelManager.reset();
            // Increments in any mode, not only the academy.
            GameSession.level++;
            UnityEngine.Debug.LogWarning("go level: "+GameSession.level);
            SceneManager.LoadScene("KickScene");
        }


    }
}
