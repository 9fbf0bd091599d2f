/*
 * Sets GameSession.instance.offside when the largest enemy z is less than the largest z among
 * teammates other than the ball holder.
 */
using UnityEngine;

class CheckOffsideCommand {


		public void excute ()
		{
				checkOffside ();
		}

		void checkOffside ()
		{

		if (getEnemeyMinZ () < getFriendMinZ ()) {
				GameSession.instance.offside = true;
				Debug.LogWarning ("OFFSIDE!!!");
		}
	}

	float getEnemeyMinZ ()
	{
		LevelData vo = LevelManager.instance.getDataByLevel (GameSession.level);

		// With no enemies the large sentinel keeps the comparison false, so no offside.
		if (GameSession.instance.enemeys.Count == 0)
						return 99999f;

		float max = -100000f;

		for(int i=0;i<GameSession.instance.enemeys.Count;i++)
		{
			if(GameSession.instance.enemeys[i].transform.position.z>max)
			{
				max = GameSession.instance.enemeys[i].transform.position.z;
			}
		}

		return max;
	}


	float getFriendMinZ ()
	{
		LevelData vo = LevelManager.instance.getDataByLevel (GameSession.level);

		if (GameSession.instance.teamMates.Count == 0)
			return -99999f;

		float max = -100000f;

		for(int i=0;i<GameSession.instance.teamMates.Count;i++)
		{
			// The holder is skipped; if that leaves nobody, -100000 is returned and offside cannot
			// trigger.
			if(GameSession.instance.teamMates[i]==GameSession.instance.HoldingBallTeamMate)
			{
				continue;
			}

			if(GameSession.instance.teamMates[i].transform.position.z>max)
			{
				max = GameSession.instance.teamMates[i].transform.position.z;
			}
		}
		
		return max;
	}
}
