/*
 * Each property returns a fixed value outside league mode. In league mode it returns a linear map
 * of one skill from CookieForLeague.currentLeagueData, so that data must be set there. Shoot
 * scales its kick force by powerRatio.
 */
using UnityEngine;

/// <summary>
/// Skill-based multipliers; the challenge and the academy use fixed values, league mode scales each
/// skill over a 0 to 500 range.
/// </summary>
class SKillDataUtil
{
    public static float powerRatio
    {
        get
        {
            if (GameSession.mode != GameMode.LEAGUE)
            {
                return 0.92f;
            }
            else
            {
                LeagueStatusVO vo = CookieForLeague.currentLeagueData;

                // The 1.0f makes the division floating point; integer division would give 0 below
                // the maximum. Zero power gives 0.9 and full power gives 1.0, so half gives 0.95.
                return 0.9f + vo.skill.power * 1.0f / GameConfig.MAX_SKILL_POINTS * 0.1f;
            }
        }
    }

    public static float spinRatio
    {
        get
        {
            if (GameSession.mode != GameMode.LEAGUE)
            {
                return 0.85f;
            }
            else
            {
                LeagueStatusVO vo = CookieForLeague.currentLeagueData;

                // Spans 0.8 to 1.0, so half spin gives 0.9.
                return 0.8f + vo.skill.spin * 1.0f / GameConfig.MAX_SKILL_POINTS * 0.2f;
            }
        }
    }

    public static float dropRatio
    {
        get
        {
            if (GameSession.mode != GameMode.LEAGUE)
            {
                return 0.85f;
            }
            else
            {
                LeagueStatusVO vo = CookieForLeague.currentLeagueData;
                
                // Spans 0.75 to 1.0, so half drop gives 0.875.
                float ratio = 0.75f + vo.skill.drop * 1.0f / GameConfig.MAX_SKILL_POINTS * 0.25f;
                return ratio;
            }
        }
    }

    public static float vollyRatio
    {
        get
        {
            if (GameSession.mode != GameMode.LEAGUE)
            {
                return 0.5f;
            }
            else
            {
                LeagueStatusVO vo = CookieForLeague.currentLeagueData;

                // Plain 0 to 1 fraction, so a low skill can fall below the fixed 0.5 used outside
                // the league.
                return vo.skill.volly*1.0f/GameConfig.MAX_SKILL_POINTS;
            }
        }
    }

    public static float dribbleRatio
    {
        get
        {
            if (GameSession.mode != GameMode.LEAGUE)
            {
                return 0.5f;
            }
            else
            {
                LeagueStatusVO vo = CookieForLeague.currentLeagueData;
                // Same 0 to 1 fraction as vollyRatio.
                return vo.skill.dribble*1.0f/GameConfig.MAX_SKILL_POINTS;
            }
        }
    }

    /// <summary>
    /// 2% at most
    /// </summary>
    public static float leadershipRatio
    {
        get
        {
            if (GameSession.mode != GameMode.LEAGUE)
            {
                return 0;
            }
            else
            {
                LeagueStatusVO vo = CookieForLeague.currentLeagueData;
                // Leadership 500 gives 0.02; outside the league it adds nothing.
                return 0 + vo.skill.leadership * 1.0f / GameConfig.MAX_SKILL_POINTS*0.02f;
            }
        }
    }


}
