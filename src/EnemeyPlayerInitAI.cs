/*
 * Picks the enemy's first AI from its distance to the ball and door and from the level's setup. It
 * then snaps the player to face the ball with a random ±30° yaw.
 */
using UnityEngine;

/// <summary>
/// 敌方初始化AI
/// </summary>
public class EnemeyPlayerInitAI : BaseAI
{
	void Start () {
		var list = GameSession.instance.enemeys;
		
		GetComponent<BasePlayer>().stand();
		bool enough = false;
		bool farFromDoor = false;
		float dis = 	Vector3.Distance(_ball.transform.position,transform.position);
		LevelData d = LevelManager.instance.getDataByLevel(GameSession.level);

		if(dis <5.5f || (dis < 15f && transform.position.z < _ball.transform.position.z) )
		{
			if(_door.transform.position.z - transform.position.z > 4)
			{
				if( d.playerWallNum == 0 && !d.isFreeKick && !d.isCornor)
				{
					setAI<EnemeyPlayerRunToPosAI>();
					enough = true;
				}
				// This flag is set even when RunToPos is skipped for walls, free kicks or corners,
				// which blocks the watch branch and leaves Wait.
				farFromDoor = true;
			}
		}
		if(!farFromDoor && dis < 13f && d.playerWallNum == 0)
		{
			setAI<EnmeyPlayerWatchBallAI>();
			enough = true;
		}
		if(!enough)
		{
			setAI<EnemeyPlayerWaitAI>();
		}
		towardPos(_ball.transform.position,true);
	}

	void towardPos(Vector3 target,bool rightNow = false)
	{
		if(GetComponent<APlayer>().ground)
		{
			Vector3 dir = target - transform.position;
			// Negated twice, the look direction simply points toward the target, flattened.
			dir *= -1;
			dir.y = 0;
			if(dir.magnitude != 0)
			{
				Vector3 angles = Quaternion.LookRotation(-dir).eulerAngles;
				angles.x = 0;
				angles.z = 0;
				Quaternion rot = Quaternion.Euler(angles);
				rot *= Quaternion.Euler(0,Random.Range(-30f,30f),0);

				if(!rightNow)
				{
					transform.localRotation = Quaternion.Lerp(transform.localRotation,rot,Time.deltaTime * 30);
				}else
				{
					transform.localRotation = rot;
				}
			}
		}
	}
}
