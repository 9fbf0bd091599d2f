/*
 * Drives single kicks in challenge and academy levels and checks how the session judges them:
 * goal, miss, held by the keeper or passed to a teammate. StartLevel loads a level's page through
 * StartChallengeCommand and then sets GameSession.level. Aim turns a world target into a screen
 * drag from the ball, and Tap touches the big ball panel to shoot, so a shot is Aim followed by
 * Tap. Results are read from GameSession.instance once WaitFor has stepped the game until isEnd or
 * another condition holds.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class KickTests
{
	/// <summary>
	/// Whole pixels as "x y", the form the drag and touch commands take.
	/// </summary>
	static string At(Vector3 screen) => screen.x.ToString("0") + " " + screen.y.ToString("0");
	static Vector3 BallPos => GameObject.Find("Ball").transform.position;

	/// <summary>Starts a challenge level as the page chooser does, and waits for the kicker to have the ball.</summary>
	internal static void StartLevel(int level)
	{
		Play.Start();
		// The command takes only the page, so the wanted level is set here, before the wait lets
		// the scene load.
		new StartChallengeCommand().excute(LevelManager.instance.getDataByLevel(level).page);
		GameSession.level = level;
		Play.Do("wait 1.5");
		Assert.Equal("KickScene", SceneManager.GetActiveScene().name);
	}

	/// <summary>A drag on the pitch from the ball toward target, at the given power, in screen pixels through the scene's camera.</summary>
	internal static void Aim(Vector3 target, float power)
	{
		var cam = InitScene.instance.enableCam.GetComponent<Camera>();
		var dir = target - BallPos;
		// Height is dropped so that the drag runs along the pitch toward the target.
		dir.y = 0;
		// Drag length grows with power at 14 world units per unit of power; power 0.8 drags 11.2
		// units from the ball.
		var end = BallPos + dir.normalized * power * 14f;
		end.y = 0;
		Play.Do("drag " + At(cam.WorldToScreenPoint(BallPos)) + " " + At(cam.WorldToScreenPoint(end)));
		// Gives the game time to take the drag as the chosen power and direction.
		Play.Do("wait 0.3");
	}

	/// <summary>A tap on the big ball, dy pixels above its centre (below when negative) and dx to its right.</summary>
	internal static void Tap(float dy, float dx = 0)
	{
		// Exactly one big ball panel must exist; Single throws otherwise.
		var panel = Object.FindObjectsOfType<TouchBallPanel>().Single();
		var cam = panel.transform.Find("Camera").GetComponent<Camera>();
		// The panel has its own camera, so its ball is projected through that camera and not the
		// pitch camera.
		var centre = cam.WorldToScreenPoint(panel.transform.Find("ball").position);
		Play.Do("touch " + At(centre + new Vector3(dx, dy, 0)));
	}

	static void WaitFor(System.Func<bool> done, float seconds = 6)
	{
		for (float t = 0; t < seconds && !done(); t += 0.1f) Play.Do("wait 0.1");
		Assert.True(done());
	}

	[Fact]
	public void AShotAtTheMiddleOfTheGoalScoresAndTheNextLevelFollows()
	{
		StartLevel(1);
		Aim(GameConfig.doorPos, 0.8f);
		Assert.True(GameSession.instance.powerAndDirSelected);
		Assert.True(Vector3.Angle(Vector3.forward, GameSession.instance.shootDir) < 1);
		Tap(-40);
		WaitFor(() => GameSession.instance.isEnd);
		Assert.True(GameSession.instance.isGoal);
		Assert.False(GameSession.instance.isLose);
		// A single level played and won.
		Assert.Equal(new bool[] { true }, GameSession.challengeResult);
		Play.Do("wait 4");
		// After a goal the next level is loaded and no shot is in flight.
		Assert.Equal(2, GameSession.level);
		Assert.False(GameSession.instance.shooted);
	}

	[Fact]
	public void AnAcademyGoalCostsALifeAndCountsTowardTheSession()
	{
		Play.Start(() => { new InitLeagueStatusCommand().excute(0, 10, "Tester", 20, 1, 1); CookieForLeague.setCurrentLeauge(0); });
		new StartAcademyCommand().excute();
		Play.Do("wait 1.5");
		// Academy levels have no keeper.
		Assert.False(GameObject.FindGameObjectWithTag("keeper") != null);
		Aim(GameConfig.doorPos, 0.9f);
		Tap(-40);
		WaitFor(() => GameSession.instance.isEnd);
		Assert.True(GameSession.instance.isGoal);
		Assert.Equal(1, GameSession.goalNum);
		// Academy sessions start with 6 lives, and even a goal takes one.
		Assert.Equal(5, GameSession.instance.life);
		Play.Do("wait 2.5");
		Assert.Equal(2, GameSession.level);
		Assert.Contains("text Field/UI/ArcadeTxt/txt: 1", Play.Do("show"));
	}

	[Fact]
	public void AShotWideIsAMissAndTheLevelIsTriedAgainWithALifeLess()
	{
		StartLevel(4);
		// x = 9 is wide of the goal.
		Aim(new Vector3(9, 0, 0), 0.8f);
		Tap(-40);
		WaitFor(() => GameSession.instance.isEnd);
		Assert.True(GameSession.instance.isLose);
		Assert.False(GameSession.instance.isGoal);
		// One life fewer after the miss, and the same level is played again, with the count
		// unchanged after the restart.
		Assert.Equal(4, GameSession.instance.life);
		Play.Do("wait 2.5");
		Assert.Equal(4, GameSession.level);
		Assert.Equal(4, GameSession.instance.life);
		Assert.False(GameSession.instance.isEnd);
	}

	[Fact]
	public void ASlowShotAtTheKeeperIsHeld()
	{
		StartLevel(4);
		var keeper = GameObject.FindGameObjectWithTag("keeper");
		// Power 0.25 and a tap at the ball's centre send a slow, flat ball straight at the keeper.
		Aim(keeper.transform.position, 0.25f);
		Tap(0);
		WaitFor(() => GameSession.instance.isEnd);
		Assert.True(GameSession.instance.holded);
		Assert.True(GameSession.instance.isLose);
		// A held ball ends up parented to the keeper.
		Assert.True(GameObject.Find("Ball").transform.IsChildOf(keeper.transform));
	}

	[Fact]
	public void ATeammateTakesThePassAndTheNextShotIsHis()
	{
		// level 14: the teammate takes the pass facing the passer, his back to the goal
		StartLevel(14);
		// Level 14 has exactly two teammates; this picks the one without the ball.
		var mate = GameSession.instance.teamMates.Single(m => m != GameSession.instance.HoldingBallTeamMate);
		Aim(mate.transform.position, 0.35f);
		Tap(0);
		WaitFor(() => GameSession.instance.HoldingBallTeamMate == mate && !GameSession.instance.shooted && GameSession.instance.isFirstBallReady);
		Assert.False(GameSession.instance.isLose);
		Play.Do("wait 0.3");
		Aim(GameConfig.doorPos, 0.8f);
		Tap(-40);
		var ball = GameObject.Find("Ball").GetComponent<Rigidbody>();
		// The ball turns non-kinematic once it is kicked; its velocity is then compared with the
		// aim on the ground plane, within 1 degree.
		WaitFor(() => !ball.isKinematic);
		Vector3 flight = ball.velocity, aim = GameSession.instance.shootDir;
		flight.y = aim.y = 0;
		Assert.True(Vector3.Angle(aim, flight) < 1);
		WaitFor(() => GameSession.instance.isEnd);
		Assert.True(GameSession.instance.isGoal);
		Assert.Same(mate, GameSession.instance.HoldingBallTeamMate);
	}

	[Fact]
	public void ABallThatComesDownOnTheRoofOfTheNetIsAMissInALevelWithATeammate()
	{
		// level 9 has a teammate, so a ball at rest out of everyone's reach ends nothing by itself
		StartLevel(9);
		Aim(GameConfig.doorPos, 0.8f);
		Tap(-40);
		var ball = GameObject.Find("Ball").GetComponent<Rigidbody>();
		WaitFor(() => !ball.isKinematic);
		// Puts the ball 5 units above the goal mouth, 1 to the side and 1.5 toward the back,
		// falling onto the roof of the net.
		ball.transform.position = GameConfig.doorPos + new Vector3(1, 5, 1.5f);
		ball.velocity = Vector3.down;
		WaitFor(() => GameSession.instance.isEnd);
		Assert.False(GameSession.instance.isGoal);
	}

	[Fact]
	public void ABigBallLeftUntouchedGivesTheZeroPowerShot()
	{
		StartLevel(1);
		Aim(GameConfig.doorPos, 0.8f);
		// Aimed but never tapped: the game gives up waiting for the tap and shoots by itself with
		// the stored zero-power velocity, which scores no goal.
		WaitFor(() => GameSession.instance.touchedBigBall);
		Assert.True(GameSession.instance.dontCatchBall);
		Play.Do("wait 0.2");
		Assert.True(GameSession.instance.shooted);
		Assert.Equal(GameSession.instance.lastBallVel, GameObject.Find("Ball").GetComponent<Rigidbody>().velocity);
		Assert.False(GameSession.instance.isGoal);
	}

	[Fact]
	public void ALevelIsLaidOutAlikeOnAPhoneWithCommaDecimals()
	{
		StartLevel(2);
		var ballPos = BallPos;
		Play.Start();
		// German formatting uses a comma as the decimal mark; the level's numbers must still be
		// read as in the first layout, so the ball lands on the same spot.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		// Level 2 is on page 1.
		new StartChallengeCommand().excute(1);
		GameSession.level = 2;
		Play.Do("wait 1.5");
		Assert.Equal(ballPos, BallPos);
	}

	[Fact]
	public void TheKeepersBackwardJumpIsMirroredToTheBallsSide()
	{
		StartLevel(3);
		var keeper = GameObject.FindGameObjectWithTag("keeper");
		// Aimed 2 units to the left, on the goal line, with a low tap that lifts the ball.
		Aim(new Vector3(-2, 0, GameConfig.doorPos.z), 0.5f);
		Tap(-70);
		WaitFor(() => keeper.GetComponent<KeeperJumpBackAI>() != null);
		Play.Do("wait 0.1");
		// The backward jump's scale x is -1 when the ball goes to the left.
		Assert.Equal(-1, keeper.transform.Find("body/jumpBack").localScale.x);
	}

	[Fact]
	public void AShotInTheFaceOfAWallPlayerHurtsHim()
	{
		StartLevel(30);
		// Orders the wall players from left to right and takes the fourth.
		var wall = Object.FindObjectsOfType<PlayerWallAI>().OrderBy(w => w.transform.position.x).ElementAt(3);
		Aim(wall.transform.position, 0.5f);
		Tap(-45);
		WaitFor(() => GameSession.instance.isEnd);
		Assert.True(GameSession.instance.havePain);
	}
}
