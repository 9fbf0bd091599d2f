/*
 * Orthographic side camera for corner views. init places it along z relative to the goal and
 * derives x/z limits from where its viewport corners meet the ground, mirrored for the right
 * camera. Update, after a short wait, eases toward the ball-holding teammate after a goal outside
 * academy mode, and before a shot hands over to the forward camera when the ball is in an allowed
 * x band.
 */
using UnityEngine;

public class CornorCam : ACam {

	public bool isLeftCam = true;
	
	Camera _cam;
	
	Quaternion _orgQuaternion;
	float _orgOrthographicSize;

	float _startTime = 0;
	
	public override void init(){
		
		_cam = GetComponent<Camera>();		
		
		_orgOrthographicSize = _cam.orthographicSize;
		
		_orgQuaternion = _cam.transform.rotation;
		
		Vector3 pos = transform.position;
		
		// Visible width is orthographicSize times aspect times two; size 10 at aspect 1.5 gives
		// 30, so the camera sits 12 units before the goal's z.
		float wd = _cam.orthographicSize*_cam.aspect*2;
		
		float z = door.transform.position.z - wd/2 + 3;
		
		pos.z = z;
		
		transform.position = pos;
		
		Vector3 bottomLeft = getWorldPosByViewPort(_cam, new Vector3(0, 0, 0));
		Vector3 topRight = getWorldPosByViewPort(_cam, new Vector3(1, 1, 0));

		Vector3 doorPos = door.transform.position;
		
			_minX = bottomLeft.x;
			_maxZ = Mathf.Min(doorPos .z, bottomLeft.z);
			
			_minZ = topRight.z;
			_maxX = topRight.x;
			if(!isLeftCam){
				
				// The right camera faces the other way, so the corners swap roles, and x stays
				// within 34 units of the goal, the offset putBall uses for corner spots.
				_minX = Mathf.Max(doorPos.x - 34, topRight.x);
				_maxZ = Mathf.Min(doorPos.z, topRight.z);
				
				_minZ = bottomLeft.z;
				_maxX = Mathf.Min(doorPos.x + 34, bottomLeft.x);
				
			}
	}
	
	// Update is called once per frame
	void Update () {
		
		// _startTime stays 0 until a goal, so the 0.5 s wait counts from game start before a goal
		// and from the goal after it.
		if(GameSession.instance.isGoal && _startTime==0){
			_startTime = Time.time;
		}

		if(Time.time-_startTime<0.5f)
		{
			return;
		}
		
		if(GameSession.mode != GameMode.ACADEMY && _cam!=null && _cam.enabled && GameSession.instance.isGoal && GameSession.instance.HoldingBallTeamMate !=null){
			
			Vector3 viewCentre = getWorldPosByViewPort(_cam, new Vector3(0.5f, 0.5f, 0.5f)) ;
			
			Vector3 relative = viewCentre - transform.position;
			
			Vector3 targetPos = GameSession.instance.HoldingBallTeamMate.transform.position - relative;
			
			targetPos.y = transform.position.y;
			
			transform.position = Vector3.Lerp (transform.position, targetPos, Time.deltaTime);
			_cam.orthographicSize = Mathf.Lerp(_cam.orthographicSize, _orgOrthographicSize * 0.7f, Time.deltaTime * 0.8f);
			
			_cam.transform.rotation = Quaternion.Lerp(_cam.transform.rotation, _orgQuaternion * Quaternion.Euler(10, 0, 0), Time.deltaTime * 0.5f);
		}
		
		if(!GameSession.instance.shooted && _cam!=null && _cam.enabled && GameSession.instance.HoldingBallTeamMate !=null && !GameSession.instance.isPlayerNotShooted){
			switchToForwardCam();
		}
	}
	
	void switchToForwardCam ()
	{
		Camera forwardCamera = InitScene.instance.forwardCam.GetComponent<Camera>();
		
		float teamMateCamWd = forwardCamera.orthographicSize*2*forwardCamera.aspect;
		
		// With forward view width W, switching needs door x + 5.9 - W < ball x < door x - 5.9 + W,
		// non-empty only when W exceeds 5.9; W = 10 allows door x ± 4.1.
		float minDist = door.transform.position.x - 3.9f - 2 + teamMateCamWd/2 + teamMateCamWd/2;
		
		float maxDist = door.transform.position.x + 3.9f + 2 - teamMateCamWd/2 - teamMateCamWd/2;
		
		if(ball.transform.position.x>maxDist){
			if(ball.transform.position.x < minDist){
				InitScene.instance.enableCam = InitScene.instance.forwardCam;
				
				InitScene.instance.enableCam.GetComponent<Camera>().enabled = true;
				InitScene.instance.enableCam.light.enabled = true;

				InitScene.instance.enableCam.init();
				
				
				GetComponent<Camera>().enabled = false;
				enabled = false;
				light.enabled = false;
				
				Vector3 camPos = InitScene.instance.enableCam.transform.position;
				
				// Beyond 3.9 units either side of the goal centre the forward camera starts right
				// or left, otherwise middle.
				if(ball.transform.position.x > door.transform.position.x+3.9f){
					InitScene.instance.enableCam.GetComponent<ForwardCam>().setInitPos(ForwardCamType.RIGHT);
				}else if(ball.transform.position.x < door.transform.position.x-3.9f){
					InitScene.instance.enableCam.GetComponent<ForwardCam>().setInitPos(ForwardCamType.LEFT);
				}else{
					InitScene.instance.enableCam.GetComponent<ForwardCam>().setInitPos(ForwardCamType.MIDDLE);
				}

				InitScene.instance.enableCam.GetComponent<ForwardCam>().getBoundary();
			}
		}
	}

	public bool canSwitchToForwardCam ()
	{
		Camera forwardCamera = InitScene.instance.forwardCam.GetComponent<Camera>();
		
		float teamMateCamWd = forwardCamera.orthographicSize*2*forwardCamera.aspect;
		
		float minDist = door.transform.position.x - 3.9f - 2 + teamMateCamWd/2 + teamMateCamWd/2;
		
		float maxDist = door.transform.position.x + 3.9f + 2 - teamMateCamWd/2 - teamMateCamWd/2;
		
		if(ball.transform.position.x>maxDist){
			if(ball.transform.position.x < minDist){
				return true;
			}
		}

		return false;
	}
	
	
	public override void putBall (GameObject door, GameObject ball)
	{		
		// Raising by half the rendered height rests the ball on the ground.
		ball.transform.position = ratioToPos(levelData.ballPos) + Vector3.up * ball.GetComponent<MeshRenderer>().bounds.size.y * 0.5f;

		if(levelData.isCornor)
		{
			if(isLeftCam)
			{
				// Corner kicks use goal x minus 33.5 (plus for the right camera), 0.5 in front of
				// the goal's z.
				ball.transform.position = new Vector3(door.transform.position.x - 34+0.5f, ball.GetComponent<MeshRenderer>().bounds.size.y*0.5f, door.transform.position.z-0.5f);
			}
			else
			{
				ball.transform.position = new Vector3(door.transform.position.x + 34-0.5f, ball.GetComponent<MeshRenderer>().bounds.size.y*0.5f, door.transform.position.z-0.5f);
			}
		}

		GameSession.instance.realBallPos = ball.transform.position;
	}

	public override bool isCornorCam {
		get{
			return true;
		}
	}
}
