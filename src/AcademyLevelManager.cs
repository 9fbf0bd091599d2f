/*
 * Builds a random academy LevelData for each level number and caches it in a static dictionary, so
 * repeat calls for a level return the same object until reset clears the cache. Layout, camera,
 * ball spot, wind and wall size come from UnityEngine.Random, and GameSession counters decide
 * whether wind and ball timing apply and whether a centred, wall-less Bezier shot replaces the
 * layout.
 */
using System.Collections.Generic;
using UnityEngine;

class AcademyLevelManager {

	static CamType[] camTypes = new CamType[]{CamType.FORWARD, CamType.LEFT_SIDE, CamType.RIGHT_SIDE};
	static ForwardCamType[] forwardCamTypes = new ForwardCamType[]{ForwardCamType.LEFT, ForwardCamType.MIDDLE, ForwardCamType.RIGHT};

	static Dictionary<int, LevelData> _dic = new Dictionary<int, LevelData>() ;
	
	public static void reset ()
	{
		_dic.Clear();
	}
	
	public static LevelData getLevelData (int level)
	{
		if(_dic.ContainsKey(level)){
			return _dic[level]; 
		}
		
		LevelData vo = new LevelData();
		vo.level = level;

		vo.haveKeeper = false;

		vo.groundID = UnityEngine.Random.Range(1, 5);

		// About 35% of rolls force FORWARD; otherwise level % 3 picks the camera, e.g. level 4
		// gives LEFT_SIDE.
		vo.camType = Random.Range(0f, 1f)>0.65f?CamType.FORWARD:camTypes[level % 3];
		vo.forwardCamType = forwardCamTypes[UnityEngine.Random.Range(0, forwardCamTypes.Length)];

		// Ball distance grows with level and caps at 0.8: level 10 gives 0.35 + 0.14 = 0.49, and
		// from level 19 on the cap applies.
		float maxDist = Mathf.Min(0.8f, 0.35f + ((0.35f*level)/25));

		vo.ballPos = new Vector3(UnityEngine.Random.Range(-0.65f, 0.65f), 0f, maxDist);

		if(GameSession.goalNum > 6)
		{
			if(UnityEngine.Random.Range(0f, 1f) < 0.5f)
			{
				setWind(vo);
			}
			
			vo.ballComeTime = (UnityEngine.Random.Range(0f, 1f) < 0.5f)? 1f : 0f;
		}

		vo.playerWallNum = UnityEngine.Random.Range(6, 9);
		if(vo.ballPos.z<0.35f)vo.ballPos.z=0.35f;
		vo.bullEye = true;
		vo.isFreeKick = vo.playerWallNum>0;
		
		// After four bull's-eye hits the counter resets, GameSession.showBezier is set, and this
		// level becomes the Bezier one.
		if(GameSession.hitBullEyeNum>=4)
		{
			
			GameSession.showBezier = true;
			GameSession.hitBullEyeNum = 0;
			
			vo.camType = CamType.FORWARD;
			vo.forwardCamType = ForwardCamType.MIDDLE;
			vo.ballComeTime = 0f;
			
			vo.isFreeKick = true;
			vo.showBezier = true;
			vo.isCornor = false;
			
			vo.bullEye = false;
			vo.enemeys.Clear();
			vo.friends.Clear();
			
			vo.ballPos = new Vector3(0f, 0f, UnityEngine.Random.Range(0.7f, 0.8f));
			vo.playerWallNum = 0;
			vo.isPenalty = false;
			vo.haveKeeper = false;
			vo.keeperDis = 2.5f;
			
			vo.wind = 0f;
		}



		_dic[vo.level] = vo;
		
		return vo;
	}
	
	static void setWind (LevelData vo)
	{
		
		vo.wind = UnityEngine.Random.Range(0f, 1f);
		
		vo.windVel = (new Vector3(UnityEngine.Random.Range(-1f, 1f), 0f, UnityEngine.Random.Range(-1f, 1f)).normalized) * (0.2f + 0.8f*vo.wind);
	}
}
