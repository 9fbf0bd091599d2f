/*
 * Replay camera that follows the ball from a fixed yaw of 0. Each LateUpdate it zooms and tilts by
 * the ball's depth and slides toward the ball within a dead zone. It then clamps the view inside
 * field limits. It works like the back view, but it allows a larger maxZ, takes min and max from
 * viewport (0,0) and (1,1), and eases x twice as fast.
 */
using UnityEngine;
using System;

public class ReplayCamForward : ABaseCam {

	float toCamDis;
	Camera cam;
	Transform camTran;
	public Transform targetTrans;

	float goalTime;
	
	bool _isGoal;


	float maxX = 38;
	float minX = -38;
	/// <summary>
	/// Far z limit is 63 here, so depth ratios cover 84 units.
	/// </summary>
	float maxZ = 63f;
	float minZ = -21;

	float minSize = 12;
	float maxSize = 20;

	float minRot = 25;
	float maxRot = 30;

	float offsetZ = 10;

	Plane plane = new Plane(Vector3.up,Vector3.zero);

	void Awake(){
		if (!GameSession.isReplay) {
			gameObject.SetActive (false);
			return;
		}
		cam = GetComponent<Camera> ();
		// Measured before camTran is cached; getCamViewPortToPlanePos needs only cam.
		toCamDis = Vector3.Distance (getCamViewPortToPlanePos(0.5f,0.5f), transform.position);
		camTran = cam.transform;
	}

	void OnEnable(){
		if (!GameSession.isReplay)return;
		// Places the camera at once on enable; the replay's first-frame event repeats this after
		// data is loaded.
		LateUpdate ();
        if (ReplayManager.instance != null)
        {
            ReplayManager.instance.onFirstFrame += onFirstFrame;
        }
    }

	void OnDisable(){
		if(ReplayManager.instance != null){
			ReplayManager.instance.onFirstFrame -= onFirstFrame;
		}
	}

    void onFirstFrame()
    {
        LateUpdate();
    }

    /// <summary>
    /// Follow runs before the boundary clamp so the clamp always has the final say on position.
    /// </summary>
    public void LateUpdate()
    {
        followBall();
        checkBundary();
	}

	void followPlayer(){
		Vector3 originPos = targetTrans.position;
		// Falls back to the ball when goalMan is negative or past the end of friendsForReplay.
		if (ReplayManager.data.goalMan >=0  && ReplayManager.data.goalMan< ReplayManager.instance.friendsForReplay.Count) {
			originPos = ReplayManager.instance.friendsForReplay[ReplayManager.data.goalMan].transform.position;
		}
		Quaternion targetRotation = Quaternion.Euler (35, 0, 0);
		Vector3 viewDir = targetRotation * Vector3.forward;
		Vector3 targetPosition = originPos + (-viewDir) * toCamDis;

		transform.rotation = Quaternion.Lerp (transform.rotation, targetRotation, Time.deltaTime);
		transform.position = Vector3.Lerp (transform.position, targetPosition, Time.deltaTime);

		cam.orthographicSize = Mathf.Lerp (cam.orthographicSize,minSize * 0.8f, Time.deltaTime);
	}

	void followBall(){
		if (ReplayManager.instance != null && ReplayManager.instance.paused && !ReplayManager.instance.isDraging)
            return;

		// Example: ball z = 0 gives 21 / 84 = 0.25, inverted to 0.75, so size 18 and pitch 25 + 5
		// × 0.75 = 28.75. Here pitch grows as the ball nears minZ, the opposite of the back
		// camera.
		float ratio = (targetTrans.position.z - minZ) / (maxZ - minZ);
		ratio = 1 - Mathf.Clamp (ratio,0,1);
		cam.orthographicSize = minSize + (maxSize - minSize) * ratio;

		Quaternion targetRotation = Quaternion.Euler(new Vector3(minRot + (maxRot - minRot) * ratio, 0, 0));
		transform.rotation = targetRotation;
		restrainBall ();

	}

	void restrainBall(){
		Vector3 centor = getCamViewPortToPlanePos (0.5f, 0.5f);
		Vector3 camPos = camTran.position;
		// Camera-to-ground-centre offset, re-added at the end so the camera moves without changing
		// angle.
		Vector3 deviation = camPos - centor;
		Quaternion camRot = camTran.rotation;
		Vector3 camRotAngle = camRot.eulerAngles;
		Vector3 min = getCamViewPortToPlanePos (0f,0f);
		Vector3 max = getCamViewPortToPlanePos (1f, 1f);
		float distanceX = max.x - min.x;
		float distanceY = max.z - min.z;
		bool isNoX = true;
		bool isNoZ = true;

		Vector3 ballTargetpos = targetTrans.position;
		ballTargetpos.z += offsetZ;

		// Outside a band of one fifth of the visible width, the centre jumps to the band's edge,
		// with isNoX left true so there is no smoothing; inside it, the centre targets the ball
		// and isNoX becomes false.
		float offsetX = distanceX/5f;

		if (centor.x - ballTargetpos.x > offsetX) {
			centor.x = offsetX + ballTargetpos.x;
		} else if (ballTargetpos.x - centor.x > offsetX) {
			centor.x = ballTargetpos.x - offsetX;
		} else {
			centor.x = ballTargetpos.x;
			isNoX = false;
		}

		// Depth band is a quarter of the visible ground depth; up would shift it, and at 0 it is
		// centred on the target.
		float offsetZLimit = distanceY/4f;
        

		float up = 0;
		if (centor.z - ballTargetpos.z - up > offsetZLimit) {
			centor.z = offsetZLimit + ballTargetpos.z + up;
		} else if (ballTargetpos.z + up - centor.z > offsetZLimit) {
			centor.z = ballTargetpos.z - offsetZLimit + up;
		} else {
			centor.z = ballTargetpos.z;
			isNoZ = false;
		}

        // During frames 0–2 the view centres on the target directly, with no easing.
        if (ReplayManager.instance != null && ReplayManager.instance.currentFrame <= 2)
        {
            centor.x = ballTargetpos.x / 1f;
            centor.z = ballTargetpos.z;
            isNoX = true;
            isNoZ = true;
        }
		Vector3 expectValue = centor + deviation;
		float smooth = Time.deltaTime * 1;
        bool isDraging = ReplayManager.instance != null && ReplayManager.instance.isDraging;
        if (!isNoX && !isDraging)
        {
			// Both axes ease at 2 × deltaTime per frame, but never while the user drags the
			// replay.
			expectValue.x = Mathf.Lerp(camPos.x,expectValue.x,smooth * 2);
		}
        if (!isNoZ && !isDraging)
        {
			expectValue.z = Mathf.Lerp(camPos.z,expectValue.z,smooth *2);
		}
		// Past the door's z, x is held if the camera is over 13.6 units sideways from doorPos.
		if (targetTrans.position.z > GameConfig.doorPos.z) {
			if (Mathf.Abs (camTran.position.x - GameConfig.doorPos.x) > 13.6f) {
				expectValue.x = camTran.position.x;
			}
		}
		camTran.position = expectValue;
	}

	void checkBundary(){
		Vector3 centor = getCamViewPortToPlanePos (0.5f, 0.5f);
		// Local copy shadows the cached field; both refer to the camera's transform.
		Transform camTran = cam.transform;
		Vector3 camPos = camTran.position;
		Vector3 deviation = camPos - centor;
		Vector3 min = getCamViewPortToPlanePos (0f,0f);
		Vector3 max = getCamViewPortToPlanePos (1f, 1f);
		float distanceX = max.x - min.x;
		float distanceY = max.z - min.z;
		// Shifts the centre by the overshoot so the visible edge lands exactly on minX/maxX; z is
		// handled the same way against minZ/maxZ.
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

		camTran.position = centor + deviation;

	}

	Vector3 getCamViewPortToPlanePos(float x,float y){
		Ray ray = cam.ViewportPointToRay (new Vector3 (x, y, 0));
		float dis;
		// The hit distance is used as returned by Raycast.
		plane.Raycast (ray, out dis);
		return ray.GetPoint (dis);
	}
}
