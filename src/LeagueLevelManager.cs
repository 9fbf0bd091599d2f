/*
 * Builds and caches a randomized LevelData for league matches. generate settles the flags first: a
 * goal attempt cancels penalty and corner, and a penalty cancels a free kick. It then picks the
 * camera in rotation and samples the ball, keeper distance, defenders in front of the ball, behind
 * it and on the goal line, wind, and possibly a corner layout or a friend. Because the helpers
 * read the enemies and friends already placed, the order of these steps matters. The result is
 * stored in _data, where getLevelData returns it until reset or the next generate.
 */
using UnityEngine;
using System.Collections.Generic;

class LeagueLevelManager
{
	/// <summary>
	/// Cached level returned by getLevelData; null until generate runs or after reset.
	/// </summary>
	private static LevelData _data;

	/// <summary>
	/// generate steps through this array once per call, so successive levels go FORWARD, LEFT_SIDE,
	/// RIGHT_SIDE, FORWARD, and so on.
	/// </summary>
	private static CamType[] camTypes = new CamType[] {CamType.FORWARD, CamType.LEFT_SIDE, CamType.RIGHT_SIDE};
	private static ForwardCamType[] forwardCamTypes = new ForwardCamType[]{ForwardCamType.LEFT, ForwardCamType.MIDDLE, ForwardCamType.RIGHT};

	/// <summary>
	/// Index of the next camTypes entry; reset does not clear it, so the rotation carries on across
	/// resets.
	/// </summary>
	private static int _lastCamTypeDex = 0;

	public static void reset()
	{
		_data = null;
	}

	/// <summary>
	/// A cornorCamIndex of 1 forces LEFT_CORNOR and 2 forces RIGHT_CORNOR when a corner layout is
	/// chosen; any other value keeps setCornor's coin flip. difficulty is not read here.
	/// </summary>
	public static void generate(bool isFreeKick,bool isPenalty,bool isCornor,int difficulty,bool noFarShot,bool isGoalAttempt,int cornorCamIndex = -1)
	{
		// Applied before any other flag is read, so a goal attempt can never become a penalty or
		// corner and always keeps the ball near.
		if(isGoalAttempt)
		{
			isPenalty = false;
			isCornor = false;
			noFarShot = true;
		}

		// With penalty and free kick made exclusive, later branches can test each flag on its own.
		if(isPenalty)
		{
			isFreeKick = false;
		}
		LevelData vo = new LevelData();

		vo.camType = camTypes[_lastCamTypeDex];
		_lastCamTypeDex ++;
		if(_lastCamTypeDex >= camTypes.Length)
		{
			_lastCamTypeDex = 0;
		}
		vo.forwardCamType = forwardCamTypes[Random.Range(0,3)];
		vo.haveKeeper = true;

		// Half the time the ball depth may reach 0.8; otherwise, or whenever noFarShot is set, it
		// is capped at 0.55. The lower bound is 0.31.
		float maxZ = 0.8f;
		if(Random.Range(0f,1f) < 0.5f || noFarShot)
		{
			maxZ = 0.55f;
		}
		vo.ballPos = new Vector3(Random.Range(-0.6f,0.6f),0,Random.Range(0.31f,maxZ));
		
		// Corners and penalties keep LevelData's default keeperDis of 3 at this point; open play
		// gets 1.25 + 2.5*[0,1.5], i.e. 1.25 to 5.0.
		if(!isCornor && !isPenalty)
		{
			vo.keeperDis = 1.25f + 2.5f*Random.Range(0f,1.5f);
		}
		
		// Cycles grounds 1 to 4 with the league round: round 5 gives 1 + 5 % 4 = 2.
		vo.groundID = 1 + CookieForLeague.currentLeagueData.round % 4;

		vo.isPenalty = isPenalty;
		// Penalties replace the rotated camera with a straight middle view, even though the
		// rotation index has already advanced.
		if(vo.isPenalty)
		{
			vo.camType = CamType.FORWARD;
			vo.forwardCamType = ForwardCamType.MIDDLE;
		}
		vo.isFreeKick = isFreeKick;
		// Free kicks use a narrower ball band (x within ±0.5, z 0.4 to 0.7). Integer Random.Range
		// excludes its upper bound, so the wall is 6 players.
		if(isFreeKick)
		{
			vo.ballPos = new Vector3(Random.Range(-0.5f,0.5f),0,Random.Range(0.4f,0.7f));
			vo.playerWallNum = Random.Range(6,7);
		}
		bool isLongShot = false;
		// About 10% of open-play levels become long shots: the keeper moves to 7.5 to 11.25 (2.5 +
		// 2.5*[2,3.5]) and the ball is pushed back to at least z 0.5.
		if(!isFreeKick && !isPenalty && Random.Range(0f,1f) < 0.1f)
		{
			vo.keeperDis = 2.5f + 2.5f*Random.Range(2f,3.5f);
			if(vo.ballPos.z < 0.5f)
			{
				vo.ballPos = new Vector3(vo.ballPos.x,0,Random.Range(0.5f,0.8f));
			}
			isLongShot = true;
		}

		if(!isFreeKick && !isPenalty)
		{
			// Integer Random.Range excludes its upper bound, so this gives 1 or 2 forward
			// defenders when ball z > 0.3, and exactly 1 otherwise. The check below keeps the
			// total at most 4.
			int playerNum = vo.ballPos.z > 0.3f ? Random.Range(1,3) : Random.Range(1,2);

			if(playerNum + vo.enemeys.Count > 4)
			{
				playerNum = Mathf.Max(0,4 - vo.enemeys.Count);
			}

			setForwardEnemey(playerNum,vo);
	
			if(vo.enemeys.Count < 4)
			{
				// Adds 0 or 1 defenders just behind the ball.
				setBackwardEnemey(Random.Range(0,2),vo);
			}
		}
		// Only open play can get a ballComeTime of 1; free kicks and penalties always start at 0.
		if(Random.Range(0f,1f) < 0.5f && !isFreeKick && !isPenalty)
		{
			vo.ballComeTime = 1f;
		}
		else
		{
			vo.ballComeTime = 0f;
		}
		if(Random.Range(0f,1f) < 0.45f)
		{
			// There is a 45% chance of wind; setCornor clears it again if a corner layout is
			// picked further down.
			setWind(vo);
		}
		if(isLongShot || Random.Range(0f,1f) < 0.5f)
		{	
			if(vo.ballPos.z > 0.25f && !isPenalty && !isFreeKick)
			{
				// Random.Range(1,2) yields 1, so at most one goal-line defender is added, and
				// setDoorLineEnemey also skips it once 5 enemies exist.
				setDoorLineEnemey(Random.Range(1,2),vo);
			}
		}
		if(!isGoalAttempt)
		{
			if(!vo.isPenalty)
			{
				// A corner layout is used for real corners or about 8% of the other non-penalty
				// levels, and it replaces all placed players. Otherwise, with at least one enemy
				// and a 38% chance, one friend is placed.
				if(isCornor || Random.Range(0f,100f) <= 8)
				{
				setCornor(vo,isCornor,cornorCamIndex);
				}
				else if(vo.enemeys.Count >= 1 && !isCornor && !isPenalty &&!isFreeKick && Random.Range(0f,1f) <= 0.38f)
				{
					setFriendPlayers(1,vo);
				}
			}
		}
		
		if(vo.friends.Count > 0)
		{
			// A friend runs forward only when its z exceeds 0.3; with a corner camera, a friend at
			// z 0.5 or less stays put.
			if(vo.friends[0].z > 0.3f)
			{
				vo.friendMoveForward = true;
				if(vo.camType == CamType.LEFT_CORNOR || vo.camType == CamType.RIGHT_CORNOR)
				{
					if(vo.friends[0].z <= 0.5f)
					{
						vo.friendMoveForward = false;
					}
				}
				else
				{
					float p = vo.friends[0].z > vo.ballPos.z ? 0.75f : 0.5f;
					if(Random.Range(0f,1f) <= p)
					{
						vo.friendMoveForward = true;
					}
				}
			}
		}

		// The bull's eye is shown only for levels that are not penalties, goal attempts or
		// corner-camera views.
		if(!vo.isPenalty && !isGoalAttempt && !vo.isCornorCam)
		{
			vo.bullEye = true;
		}
		// _data is assigned before setTacleEnemeys, which changes vo in place, so the cached level
		// also gets the tacklers.
		_data = vo;
		setTacleEnemeys(vo);
	}

	/// <summary>
	/// Lazily builds a default open-play level with every generate flag false, then returns the
	/// same object on each call until reset or the next generate.
	/// </summary>
	public static LevelData getLevelData()
	{
		if(_data == null)
		{
			generate(false,false,false,1,false,false);
		}
		return _data;
	}

	/// <summary>
	/// Switches the level to a corner camera layout, clearing the wall and wind. It then rebuilds
	/// the players through setCornorFriendAndDefender, which relies on camType and ballPos being
	/// set first.
	/// </summary>
	private static void setCornor(LevelData data,bool isCornor,int cornorCamIndex)
	{
		data.ballComeTime = 0f;
		data.keeperDis = 2.5f;
		data.camType = Random.Range(0f,1f) < 0.5 ? CamType.LEFT_CORNOR : CamType.RIGHT_CORNOR;

		if(cornorCamIndex == 1)
		{
			data.camType = CamType.LEFT_CORNOR;
		}
		if(cornorCamIndex == 2)
		{
			data.camType = CamType.RIGHT_CORNOR;
		}
		data.isCornor = isCornor;
		// A real corner puts the ball on the fixed spot x ±0.6, z 0.1, on the camera's side, and
		// marks the level as a free kick. Otherwise the ball goes in a side band at z 0.3 to 0.8.
		if(data.isCornor)
		{
			if(data.camType == CamType.LEFT_CORNOR)
			{
				data.ballPos = new Vector3(-0.6f,0,0.1f);
			}
			else
			{
				data.ballPos = new Vector3(0.6f,0,0.1f);
			}
			data.isFreeKick = true;
		}
		else if(data.camType == CamType.LEFT_CORNOR)
		{
			data.ballPos = new Vector3(Random.Range(-0.65f,-0.35f),0,Random.Range(0.3f,0.8f));
		}
		else
		{
			data.ballPos = new Vector3(Random.Range(0.65f,0.35f),0,Random.Range(0.3f,0.8f));
		}
		
		data.playerWallNum = 0;
		data.wind = 0;
		data.windVel = Vector3.zero;	

		setCornorFriendAndDefender(data);
	}


	/// <summary>
	/// Places num defenders between the ball and the goal, alternating sides of the ball's x. x
	/// comes from 6 evenly spaced slots in [min,max] and z from 4 slots in [max(0.18, ballZ-0.25),
	/// ballZ-0.09]. Each used slot is removed, so num must not exceed 4, the z slot count.
	/// </summary>
	private static void setForwardEnemey(int num,LevelData data)
	{
		int xParts = 6;
		List<int> rst = new List<int>();
		for(int i = 0 ; i < xParts ; i++)
		{
			rst.Add(i);
		}

		int zparts = 4;
		List<int> zRst = new List<int>();
		for(int i = 0 ; i < zparts ; i ++)
		{
			zRst.Add(i);
		}

		// Decides which parity of i goes to the plus-x side, so the first defender's side is
		// random.
		int backDownDex = Random.Range(0f,1f) < 0.5f ? 0 : 1;
		for(int i = 0 ; i < num ; i ++)
		{
			Vector3 p = data.ballPos;

			float min = p.x - 0.4f;
			float max = p.x - 0.05f;
			if(i % 2 == backDownDex)
			{
				min = p.x + 0.05f;
				max = p.x + 0.4f;
			}
			min = Mathf.Clamp(min,-0.9f,0.9f);
			max = Mathf.Clamp(max,-0.9f,0.9f);
			int xRstDex = Random.Range(0,rst.Count);
			// The first defender takes the middle x slot (3 of 0..5) and the deepest z slot.
			// Example: ball (0.2,0,0.6) on the minus side gives x = -0.2 + 0.35*3/5 = 0.01, and z
			// = 0.35 + 0.16 = 0.51.
			if(i == 0)
			{
				xRstDex = (int)(rst.Count/2f);
			}
			float x = min + (max - min) * rst[xRstDex] * 1.0f/(xParts - 1);
			rst.RemoveAt(xRstDex);
			p.x = x;
			float minz =  Mathf.Max(0.18f, data.ballPos.z - 0.25f);
			float maxz =data.ballPos.z - 0.09f;
			int zRstDex = Random.Range(0,zRst.Count);
			if(i == 0)
			{
				zRstDex =  zRst.Count - 1;
			}
			float z = minz + (maxz - minz) * zRst[zRstDex] * 1.0f/(zparts - 1);
			zRst.RemoveAt(zRstDex);
			p.z = z;

			data.enemeys.Add(p);
		}
	}

	/// <summary>
	/// Places num defenders just beyond the ball in z (+0.07 to +0.12), 0.05 to 0.15 to one side in
	/// x. Slot counts grow with the ball position but are at least 4: ball x 0.5 gives 7 slots,
	/// ball z 0.7 gives 8, and a negative x gives 4.
	/// </summary>
	private static void setBackwardEnemey(int num,LevelData data)
	{
		int xParts = (int)(data.ballPos.x*15);
		if(xParts < 4)
		{
			xParts = 4;
		}
		List<int> rst = new List<int>();
		for(int i = 0 ; i < xParts ; i++)
		{
			rst.Add(i);
		}

		int zparts =(int)(data.ballPos.z*12);
		if(zparts < 4)
		{
			zparts = 4;
		}
		List<int> zRst = new List<int>();
		for(int i = 0 ; i < zparts ; i ++)
		{
			zRst.Add(i);
		}
		
		int backDownDex = Random.Range(0f,1f) < 0.5f ? 0 : 1;
		for(int i = 0 ; i < num ; i ++)
		{
			Vector3 p = data.ballPos;

			float min = Mathf.Max(-0.8f, data.ballPos.x - 0.15f);
			float max = data.ballPos.x - 0.05f;
			if(i % 2 == backDownDex)
			{
				min = data.ballPos.x + 0.05f;
				max = Mathf.Min(0.8f,data.ballPos.x + 0.15f);
			}
			int xRstDex = Random.Range(0,rst.Count);
			float x = min + (max - min) * rst[xRstDex] * 1.0f/(xParts - 1);
			rst.RemoveAt(xRstDex);
			p.x = x;
			float minz =data.ballPos.z + 0.07f;
			float maxz =data.ballPos.z + 0.12f;
			int zRstDex = Random.Range(0,zRst.Count);
			float z = minz + (maxz - minz) * zRst[zRstDex] * 1.0f/(zparts - 1);
			zRst.RemoveAt(zRstDex);
			p.z = z;

			data.enemeys.Add(p);
		}
	}

	/// <summary>
	/// Puts defenders on the goal line at z 0.02 to 0.15, with x in the outer half of one side of
	/// ±doorMax, alternating sides from a random start.
	/// </summary>
	private static void setDoorLineEnemey(int num,LevelData data)
	{
		int xParts = 6;
		List<int> rst = new List<int>();
		for(int i = 0 ; i < xParts ; i++)
		{
			rst.Add(i);
		}
		
		int backDownDex = Random.Range(0f,1f) < 0.5f ? 0 : 1;
		for(int i = 0 ; i < num ; i ++)
		{
			Vector3 p = Vector3.zero;

			float doorMax = 0.4014706f;
			float min = -doorMax;
			float max = -doorMax/2.0f;
			if(i % 2 == backDownDex)
			{
				min = doorMax/2.0f;
				max = doorMax;
			}
				int xRstDex = Random.Range(0,rst.Count);
				float x = min + (max - min) * rst[xRstDex] * 1.0f/(xParts - 1);
				rst.RemoveAt(xRstDex);
				p.x = x;

			p.z = Random.Range(0.02f,0.15f);

			if(data.enemeys.Count < 5)
			{
				data.enemeys.Add(p);
			}
		}
	}

	/// <summary>
	/// Builds a 16 by 9 grid, since both loops are inclusive: z runs from getMinZ to min(0.6,
	/// ballZ+0.15) and x from -0.7 to 0.7. It keeps the points checkPosEnable accepts, then draws
	/// num of them without replacement; if none survive, no friend is added.
	/// </summary>
	private static void setFriendPlayers(int num,LevelData data)
	{
		int xNum = 8;
		int zNum = 15;

		List<Vector3> posForFriendsList = new List<Vector3>();

		float minDis = getMinZ(data);
		float maxDis =Mathf.Min(0.6f,data.ballPos.z + 0.15f);

		for(int i = 0 ; i <= zNum ; i ++)
		{
			for(int j = 0 ; j <= xNum ; j ++)
			{
				Vector3 vv = new Vector3();
				vv.z = Mathf.Lerp(minDis,maxDis,i*1.0f/zNum);
				vv.x = Mathf.Lerp(-0.7f,0.7f,j*1.0f/xNum);				
	
				if(checkPosEnable(vv,data))
				{
					posForFriendsList.Add(vv);
				}
			}
		}

		for(int i = 0 ; i < num ; i++)
		{
			if(posForFriendsList.Count <= 0)
			{
				break;
			}
			int dex = Random.Range(0,posForFriendsList.Count);
			// Half the time the pick comes from the first xNum survivors, biasing toward the
			// nearest rows.
			if(Random.Range(0f,1f) < 0.5f)
			{
				dex = Random.Range(0,Mathf.Min(xNum,posForFriendsList.Count));
			}
			data.friends.Add(posForFriendsList[dex]);

			posForFriendsList.RemoveAt(dex);
		}
	}

	/// <summary>
	/// Rejects a point within 0.7 of the ball, within 0.4 of any enemy, or shadowed by an enemy 0
	/// to 0.3 further in z and within 0.5 in x. It also rejects a point within 0.5 of an existing
	/// friend.
	/// </summary>
	private static bool checkPosEnable(Vector3 pos ,LevelData data)
	{
		if(Vector3.Distance(data.ballPos,pos) < 0.7f)
		{
			return false;
		}

		int dex = data.enemeys.FindIndex((Vector3 p)=>
		                                 {
			float dis = Vector3.Distance(p,pos);
			if(dis < 0.4f)
			{
				return true;
			}
			else if(p.z > pos.z && (p.z - pos.z) < 0.3f &&  Mathf.Abs(p.x - pos.x) < 0.5f)
				{
					return true;
				}
				return false;
		});
		if(dex >= 0)
		{
			return false;
		}
		dex = data.friends.FindIndex((Vector3 p)=>
		                             {
			if(Vector3.Distance(p,pos) < 0.5f)
			{
				return true;
			}
			return false;
		});
		if(dex >= 0)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Adds one enemy per friend, 30% to 70% of the way from that friend to the ball. No enemy cap
	/// is checked, so totals can exceed the limits used earlier.
	/// </summary>
	private static void setTacleEnemeys(LevelData data)
	{
		for(int i = 0 ; i < data.friends.Count ; i ++)
		{
			Vector3 p = data.friends[i];
			Vector3 enemyP = Vector3.Lerp(p,data.ballPos,Random.Range(0.3f,0.7f));
			data.enemeys.Add(enemyP);
		}
	}

	/// <summary>
	/// With no enemies, returns a random value in [0.2, ballZ/2]; ball z 0.5 gives 0.2 to 0.25.
	/// Otherwise returns the smallest enemy z, floored at 0.25.
	/// </summary>
	private static float getMinZ(LevelData data)
	{
		if(data.enemeys.Count == 0)
		{
			return Random.Range(0.2f,data.ballPos.z/2);
		}

		float minZ = 100000;
		for(int i = 0 ; i < data.enemeys.Count ; i++)
		{
			if(data.enemeys[i].z < minZ)
			{
				minZ = data.enemeys[i].z;
			}
		}

		if(minZ < 0.25f)
		{
			minZ = 0.25f;
		}
		return minZ;
	}
	/// <summary>
	/// Returns true when x is within 0.04 of any enemy's x, within 0.6 of the ball's x, or within
	/// 0.2 of any friend's x.
	/// </summary>
	private static bool collideWithOthers(LevelData data,float x)
	{
		//enemy
		int     dex = data.enemeys.FindIndex((Vector3 p)=>
		                                     {
			if(Mathf.Abs(p.x - x) < 0.04f)
			{
				return true;
			}
			return false;
		});
		if(dex >= 0)
		{
			return true;
		}

		if(dex < 0 &&Mathf.Abs(data.ballPos.x-x) <= 0.6f)
		{
			return true;
		}

		//friend
		dex = data.friends.FindIndex((Vector3 p)=>
		                             {
			if(Mathf.Abs(p.x - x) < 0.2f)
			{
				return true;
			}
			return false;
		});
		if(dex >= 0)
		{
			return true;
		}
		return false;
	}


	/// <summary>
	/// Wind strength is drawn from [0,1]; the velocity has a random horizontal direction and length
	/// 0.2 + 0.8*wind, i.e. 0.2 to 1.0.
	/// </summary>
	private static void setWind(LevelData vo)
	{
		vo.wind = Random.Range(0f,1f);
		vo.windVel = new Vector3(Random.Range(-1f,1f),0,Random.Range(-1f,1f)).normalized * (0.2f + vo.wind*0.8f);
	}

	/// <summary>
	/// Discards all players and puts one friend on the camera's side (x 0.15 to 0.6, mirrored for
	/// RIGHT_CORNOR) at z 0.4 to 0.8. Two markers beside the friend each appear 70% of the time,
	/// and always on a real corner. Up to two defenders then go in the ball-to-friend lane while
	/// fewer than 4 enemies exist.
	/// </summary>
	private static void setCornorFriendAndDefender(LevelData vo)
	{
		vo.enemeys.Clear();
		vo.friends.Clear();
		vo.haveKeeper = true;
		float baseX = 0.15f;
		float outerX = 0.6f;
		
		if(vo.camType == CamType.RIGHT_CORNOR)
		{
			baseX *= -1;
			outerX *= -1;
		}
		
		float x =  Random.Range(baseX,outerX);
		float z = Random.Range(0.4f,0.8f);
		Vector3 p = new Vector3(x,0,z);
		vo.friends.Add(p);
		if(Random.Range(0f,1f) < 0.7f || vo.isCornor)
			vo.enemeys.Add(p + new Vector3(Random.Range(-0.3f,-0.15f),0,Random.Range(0.25f,-0.25f)));
		if(Random.Range(0f,1f) < 0.7f || vo.isCornor)
		vo.enemeys.Add(p + new Vector3(Random.Range(0.3f,0.15f),0,Random.Range(0.25f,-0.25f)));
		// dir points from the ball to the friend, so these defenders sit on the passing line, with
		// z jitter of up to ±0.05 and ±0.25.
		Vector3 dir = (p - vo.ballPos).normalized;
		Vector3 p2 = vo.ballPos + dir * Random.Range(0.125f,0.23f) + Vector3.forward*Random.Range(-0.05f,0.05f);
		if(vo.enemeys.Count <4 )
				vo.enemeys.Add(p2);

		p2 = vo.ballPos + dir * Random.Range(0.3f,0.45f) + Vector3.forward*Random.Range(-0.25f,0.25f);

		if(Random.Range(0f,1f) < 0.5f &&vo.enemeys.Count <4 )
		{
				vo.enemeys.Add(p2);
			}
	}
}
