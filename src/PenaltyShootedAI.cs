/*
 * Chooses a teammate's reaction after a penalty kick. Each frame it polls shared session flags and
 * swaps in the matching AI: waiting before the shot, celebrating or cheering on a goal, and sad on
 * a hold or loss.
 */
using UnityEngine;

public class PenaltyShootedAI : BaseAI
{
	private int loseFrame;

	private void Update()
	{
		if (!GameSession.instance.shooted)
		{
			this.setAI<FriendPlayerWaitAI>();
			return;
		}
		// On a goal nothing changes until the player is grounded; then the ball holder celebrates,
		// with a smaller celebration in academy mode, and everyone else cheers.
		if (GameSession.instance.isGoal)
		{
			if (base.GetComponent<BasePlayer>().ground)
			{
				if (GameSession.instance.HoldingBallTeamMate == base.gameObject)
				{
					if (GameSession.mode != GameMode.ACADEMY)
					{
						this.setAI<CelebrateAI>();
					}
					else
					{
						this.setAI<SmallCelebrateAI>();
					}
				}
				else
				{
					this.setAI<FriendPlayerHappyAI>();
				}
			}
		}
		else if (GameSession.instance.holded)
		{
			this.setAI<FriendPlayerSadAI>();
		}
		else if (GameSession.instance.isLose)
		{
			this.setAI<FriendPlayerSadAI>();
		}
	}

	private bool isLose
	{
		get
		{
			Ray ray = new Ray(_ball.transform.position, _ball.GetComponent<UnityEngine.Rigidbody>().velocity);
			bool headsForGoal = Physics.Raycast(ray, 100f, 1 << LayerMask.NameToLayer("doorDangerTrigger"));
			return !headsForGoal && (GameSession.instance.hitDoor || GameSession.instance.hitPlayer) && _ball.transform.position.z < _door.transform.position.z - 0.3f;
		}
	}
}
