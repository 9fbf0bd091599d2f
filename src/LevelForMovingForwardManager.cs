/*
 * Builds a random, stateless LevelData with the ball far out and a friend between ball and goal
 * who always moves forward, flanked by markers. Camera type is picked at random rather than in
 * rotation.
 */
using UnityEngine;

public class LevelForMovingForwardManager 
{
	private static CamType[] camTypes = new CamType[] {CamType.FORWARD, CamType.LEFT_SIDE, CamType.RIGHT_SIDE};
	private static ForwardCamType[] forwardCamTypes = new ForwardCamType[]{ForwardCamType.LEFT, ForwardCamType.MIDDLE, ForwardCamType.RIGHT};
	
	
	public static LevelData generate()
	{
		LevelData vo = new LevelData();
		
		vo.camType = camTypes[Random.Range(0,3)];
		vo.forwardCamType = forwardCamTypes[Random.Range(0,3)];
		
		vo.ballPos = new Vector3(Random.Range(-0.6f,0.6f),0,Random.Range(0.55f,0.8f));
		
		// The friend's z runs from 0.35 to 0.1 short of the ball; ball z 0.55 gives 0.35 to 0.45.
		Vector3 friendP = new Vector3(Random.Range(-0.5f,0.5f),0,Random.Range(0.35f,vo.ballPos.z - 0.1f));
		vo.friends.Add(friendP);
		
		float z = vo.ballPos.z - friendP.z;
		///enemy
		vo.enemeys.Add(friendP + new Vector3(Random.Range(-0.5f,-0.1f),0,Random.Range(-z/2,z/5)));
		vo.enemeys.Add(friendP + new Vector3(Random.Range(0.1f,0.5f),0,Random.Range(-z/2,z/5)));
		if(z >= 0.2f)
		{
			// A lane defender is added only when the gap is at least 0.2.
			vo.enemeys.Add(Vector3.Lerp(vo.ballPos,friendP,Random.Range(0.3f,0.7f)));
		}
		
		if(Random.Range(0f,1f) < 0.5f)
		{
			vo.enemeys.Add(new Vector3(Random.Range(-0.35f,0.35f),0,Random.Range(0.05f,0.1f)));
		}
		if(Random.Range(0f,1f) < 0.5f)
		{
			vo.enemeys.Add(vo.ballPos + new Vector3(Random.Range(-0.25f,0.25f),0,Random.Range(0.05f,0.15f)));
		}
		
		///ball
		if(Random.Range(0f,1f) <= 0.5f)
			vo.ballComeTime = 1;
		else
			vo.ballComeTime = 0;
		
		if(Random.Range(0f,1f) <= 0.38f)
		{
			vo.wind = Random.Range(0f,1f);
			vo.windVel = new Vector3(Random.Range(-1f,1f),0,Random.Range(-1f,1f)).normalized * (0.2f + vo.wind*0.8f);
		}

		vo.friendMoveForward = true;

		vo.haveKeeper = true;
		return vo;
	}
}
