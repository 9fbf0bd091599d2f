/*
 * During replay, keeps an orthographic camera on the ball (targetTrans) in LateUpdate. followBall
 * sets zoom and pitch from the ball's z, then restrianBall moves the camera toward the ball.
 * checkBundary then clamps the view so the field limits win. Positions are worked out on the
 * ground plane: the camera's offset from the ground point under the view centre ("deviation") is
 * kept, so moving that point and adding the offset back moves the camera without turning it.
 * Outside replay sessions the object switches itself off in Awake.
 */
using System;
using UnityEngine;

public class ReplayCamBack : ABaseCam {

	/// <summary>
	/// Distance from the camera to the ground point at the view centre, measured once in Awake;
	/// followPlayer keeps the camera this far from its focus.
	/// </summary>
	float toCamDis;
	Vector3 orgRotate;
	Camera cam;
	Transform camTrans;
	public Transform targetTrans;

	float goalTime;
	
	bool _isGoal;


	/// <summary>
	/// Ground-plane limits that checkBundary keeps the whole visible rectangle inside.
	/// </summary>
	float maxX = 38;
	float minX = -38;
	float maxZ = 59.5f;
	float minZ = -21;

	float minSize = 12;
	float maxSize = 20;

	float minRot = 25;
	float maxRot = 30;

	/// <summary>
	/// Added to the ball's z, so the framing target sits 10 units ahead of the ball in +z.
	/// </summary>
	float offsetZ = 10;

	/// <summary>
	/// Ground plane at y = 0 that every viewport ray is cast against.
	/// </summary>
	Plane plane = new Plane(Vector3.up,Vector3.zero);

	void Awake(){
		if (!GameSession.isReplay) {
			gameObject.SetActive (false);
			return;
		}
		cam = GetComponent<Camera> ();
		camTrans = cam.transform;
		toCamDis = Vector3.Distance (getCamViewPortToPlanePos(0.5f,0.5f), transform.position);
		orgRotate = transform.rotation.eulerAngles;
	}

	void OnEnable(){
		if (!GameSession.isReplay)return;
		// Frames the ball right away so the first rendered frame is already placed; the same
		// refresh runs again on the replay's first frame.
		LateUpdate ();
        if (ReplayManager.instance != null)
        {
            ReplayManager.instance.onFirstFrame += onFirstFrame;
        }
	}

	void OnDisable(){
		// Unsubscribes the handler that OnEnable added, so a disabled camera gets no first-frame
		// calls.
		if(ReplayManager.instance != null){
			ReplayManager.instance.onFirstFrame -= onFirstFrame;
		}
	}

    void onFirstFrame()
    {
        LateUpdate();
    }

    void LateUpdate()
    {
        followBall();
        checkBundary();
	}

	void followPlayer(){
		Vector3 originPos = targetTrans.position;
		// Uses the friendsForReplay entry at index goalMan when that index is in range, otherwise
		// the ball.
		if (ReplayManager.data.goalMan >=0  && ReplayManager.data.goalMan< ReplayManager.instance.friendsForReplay.Count) {
			originPos = ReplayManager.instance.friendsForReplay[ReplayManager.data.goalMan].transform.position;
		}
		Quaternion targetRotation = Quaternion.Euler (35, orgRotate.y, 0);
		Vector3 viewDir = targetRotation * Vector3.forward;
		Vector3 targetPosition = originPos + (-viewDir) * toCamDis;

		transform.rotation = Quaternion.Lerp (transform.rotation, targetRotation, Time.deltaTime);
		transform.position = Vector3.Lerp (transform.position, targetPosition, Time.deltaTime);

		cam.orthographicSize = Mathf.Lerp (cam.orthographicSize,minSize * 0.8f, Time.deltaTime);
	}

	void followBall(){
		// While the replay is paused the camera holds still, but it keeps following while the user
		// drags.
		if (ReplayManager.instance != null && ReplayManager.instance.paused && !ReplayManager.instance.isDraging)
            return;

		// Example: ball z = 19.25 gives (19.25 + 21) / 80.5 = 0.5, inverted to 0.5, so size 16 and
		// pitch 27.5. At minZ the view is widest (20) and flattest (25°).
		float ratio = (targetTrans.position.z - minZ) / (maxZ - minZ);
		ratio = 1 - Mathf.Clamp (ratio,0,1);
		cam.orthographicSize = minSize + (maxSize - minSize) * ratio;
        Quaternion targetRotation = Quaternion.Euler(new Vector3(maxRot - (maxRot - minRot) * ratio, orgRotate.y, 0));
		transform.rotation = targetRotation;

		restrianBall ();

	}

	void restrianBall(){
		Vector3 centor = getCamViewPortToPlanePos (0.5f, 0.5f);
		Vector3 camPos = camTrans.position;
		Vector3 deviation = camPos - centor;
		Quaternion camRot = camTrans.rotation;
		Vector3 camRotAngle = camRot.eulerAngles;
		// Uses corners (1,1) and (0,0) as min and max, the reverse of the other replay cameras;
		// the widths are the differences of these ground points.
		Vector3 min = getCamViewPortToPlanePos (1f, 1f);
		Vector3 max = getCamViewPortToPlanePos (0f, 0f);
		float distanceX = max.x - min.x;
		float distanceY = max.z - min.z;
		bool isNoX = true;
		bool isNoZ = true;
		
		Vector3 ballTargetpos = targetTrans.position;
		ballTargetpos.z += offsetZ;

		// Dead zone of one fifth of the visible width. Example: width 40 gives 8, so with centre x
		// 20 and ball x 5 the centre jumps to 13. Inside the zone the centre eases onto the ball
		// instead.
		float offsetX = distanceX/5f;

		if (centor.x - ballTargetpos.x > offsetX) {
			centor.x = offsetX + ballTargetpos.x;
		} else if (ballTargetpos.x - centor.x > offsetX) {
			centor.x = ballTargetpos.x - offsetX;
		} else {
			centor.x = ballTargetpos.x;
			isNoX = false;
		}

		// Same dead zone in z, a quarter of the visible depth; giveup shifts the band and at 0 it
		// is centred on the target.
		float offsetZLimit = distanceY/4f;
		float giveup = 0;
		if (centor.z - ballTargetpos.z - giveup > offsetZLimit) {
			centor.z = offsetZLimit + ballTargetpos.z + giveup;
		} else if (ballTargetpos.z + giveup - centor.z > offsetZLimit) {
			centor.z = ballTargetpos.z - offsetZLimit + giveup;
		} else {
			centor.z = ballTargetpos.z;
			isNoZ = false;
		}

        // In the first frames the centre snaps straight to the target, with no smoothing.
        if (ReplayManager.instance != null && ReplayManager.instance.currentFrame <= 2)
        {
            centor.x = ballTargetpos.x/1f;
            centor.z = ballTargetpos.z;
            isNoX = true;
            isNoZ = true;
        }
		Vector3 expectValue = centor + deviation;
		// Lerp by deltaTime moves a frame-rate-dependent fraction of the gap each frame; z eases
		// twice as fast as x.
		float smooth = Time.deltaTime * 1;
        bool isDraging = ReplayManager.instance != null && ReplayManager.instance.isDraging;
        if (!isNoX && !isDraging) {
			expectValue.x = Mathf.Lerp(camPos.x,expectValue.x,smooth);
		}
        if (!isNoZ && !isDraging) {
			expectValue.z = Mathf.Lerp(camPos.z,expectValue.z,smooth * 2);
		}
		// Once the ball is past doorPos.z, x stays frozen while the camera is more than 13.6 units
		// from the door's x.
		if (targetTrans.position.z > GameConfig.doorPos.z) {
			if (Mathf.Abs (camTrans.position.x - GameConfig.doorPos.x) > 13.6f) {
				expectValue.x = camTrans.position.x;
			}
		}
		camTrans.position = expectValue;
	}

	/// <summary>
	/// Example: visible width 30 and centre x -30 put the left edge at -45 &lt; -38, so the centre
	/// moves to -23.
	/// </summary>
	void checkBundary(){
		Vector3 centor = getCamViewPortToPlanePos (0.5f, 0.5f);
		Vector3 camPos = camTrans.position;
		Vector3 deviation = camPos - centor;
		Vector3 min = getCamViewPortToPlanePos (1f, 1f);
		Vector3 max = getCamViewPortToPlanePos (0f, 0f);
		float distanceX = max.x - min.x;
		float distanceY = max.z - min.z;
		if (centor.x - distanceX / 2f < minX)
        {
			centor.x = minX + distanceX / 2f;
		} else if (centor.x + distanceX / 2f > maxX){
			centor.x = maxX - distanceX / 2f;
		}

		if (centor.z + distanceY / 2f > maxZ) {
			centor.z = maxZ - distanceY / 2f;
		} else if (centor.z - distanceY / 2f < minZ) {
            centor.z = minZ + distanceY / 2f;
		}

		camTrans.position = centor + deviation;

	}

	/// <summary>
	/// Ray from a viewport point on the near plane, returning where it meets y = 0.
	/// </summary>
	Vector3 getCamViewPortToPlanePos(float x,float y){
		Ray ray = cam.ViewportPointToRay (new Vector3 (x, y, 0));
		float dis;
		plane.Raycast (ray, out dis);
		return ray.GetPoint (dis);
	}
}
