using System.Collections.Generic;
using System.Linq;

/// <summary>
/// One league career, saved by CookieForLeague as XML: public fields are kept, get-only members are worked out.
/// </summary>
public class LeagueStatusVO
{
	/// <summary>Training sessions allowed in each round.</summary>
	public const int TRAINING_PER_ROUND = 3;

	public int saveSlotID;
	public string date;
	public int season;
	/// <summary>The next round to play; past totalRounds once the season has ended.</summary>
	public int round;
	public int myTeam;
	public int difficulty;
	public string myPlayerName;
	public int initAge;
	public int startYear;
	public PlayerSkillVO skill = new PlayerSkillVO();
	public int skillPoints;
	public List<HistroyVO> histroy = new List<HistroyVO>();
	public List<RoundRecords> records = new List<RoundRecords>();
	public List<int> achievements = new List<int>();
	public int goalAttempt;
	public int bestTrainGoals;
	public int trainTimes;
	public int trainingTime = TRAINING_PER_ROUND;
	public int exp;
	public int lastWatchADRound;
	public double lastWatchADTime;
	public int lastAwardGoalAttemptRound;
	public bool retired;
	public List<TeamStatusVO> teamsStatus = new List<TeamStatusVO>();
	/// <summary>The 20 team ids of this season; index i is encounter slot i+1.</summary>
	public List<int> currentTeams = new List<int>();

	public List<int> getCurrentTeams()
	{
		return currentTeams;
	}

	public void setCurrentTeams(List<int> teams)
	{
		currentTeams = teams;
	}

	public void resetTraining()
	{
		trainingTime = TRAINING_PER_ROUND;
	}

	public int age
	{
		get { return initAge + season - 1; }
	}

	public bool isSeasonEnd
	{
		get { return round > TeamsConfigProxy.instance.totalRounds; }
	}

	public bool isSkillFull
	{
		get
		{
			int max = GameConfig.MAX_SKILL_POINTS;
			return skill.power >= max && skill.spin >= max && skill.drop >= max && skill.volly >= max && skill.dribble >= max && skill.leadership >= max;
		}
	}

	public int playerGoals
	{
		get { return records.Sum(r => r.playerGoals); }
	}

	public int playerAssists
	{
		get { return records.Sum(r => r.assist); }
	}

	public TeamStatusVO myTeamStatus
	{
		get { return teamsStatus.Find(t => t.id == myTeam); }
	}
}
