/*
 * Replay camera for the top view that, each LateUpdate, zooms by the ball's depth and slides
 * toward a point 5 units ahead of the ball. It leaves the camera's rotation untouched, then clamps
 * the visible ground inside field limits. Its framing steps match the other replay cameras, with
 * smaller depth limits and a shorter lead.
 */
using UnityEngine;

public class ReplayCamTop : ABaseCam {

	float toCamDis;
	Camera cam;
	Transform camTran;
	public Transform targetTrans;

	float goalTime;
	
	bool _isGoal;


	float maxX = 38;
	float minX = -38;
	float maxZ = 55f;
	float minZ = -23;

	float minSize = 12;
	float maxSize = 20;

	/// <summary>
	/// Same values at both ends, so a pitch derived from this range would be a constant 90.
	/// </summary>
	float minRot = 90;
	float maxRot = 90;

	/// <summary>
	/// Lead of the framing target ahead of the ball in +z.
	/// </summary>
	float offsetZ = 5;

	Plane plane = new Plane(Vector3.up,Vector3.zero);

	void Awake(){
		if (!GameSession.isReplay) {
			gameObject.SetActive (false);
			return;
		}
		cam = GetComponent<Camera> ();
		toCamDis = Vector3.Distance (getCamViewPortToPlanePos(0.5f,0.5f), transform.position);
		camTran = cam.transform;
	}

	void OnEnable(){
		if (!GameSession.isReplay)return;
		// Frames the ball immediately when enabled in a replay session.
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

    void LateUpdate()
    {
        followBall();
        checkBundary();
	}

	void followBall(){
		// Paused and not dragging: size and position stay as they are.
		if (ReplayManager.instance != null && ReplayManager.instance.paused && !ReplayManager.instance.isDraging) {
			return;
		}
		// Example: depth range 78; ball z = 16 gives 39 / 78 = 0.5, so size 16. Ball at z = -23
		// gives size 20, and at 55 gives 12.
		float ratio = (targetTrans.position.z - minZ) / (maxZ - minZ);
		ratio = 1 - Mathf.Clamp (ratio,0,1);
		cam.orthographicSize = minSize + (maxSize - minSize) * ratio;
		restrainBall ();
	}

	void restrainBall(){
		Vector3 centor = getCamViewPortToPlanePos (0.5f, 0.5f);
		Vector3 camPos = camTran.position;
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

		// A gap of more than a fifth of the visible width moves the centre instantly to the band
		// edge; a smaller gap is closed by easing.
		float offsetX = distanceX/5f;

		if (centor.x - ballTargetpos.x > offsetX) {
			centor.x = offsetX + ballTargetpos.x;
		} else if (ballTargetpos.x - centor.x > offsetX) {
			centor.x = ballTargetpos.x - offsetX;
		} else {
			centor.x = ballTargetpos.x;
			isNoX = false;
		}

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

        // Early replay frames snap to the target so the view does not slide in from a stale
        // position.
        if (ReplayManager.instance != null && ReplayManager.instance.currentFrame <= 2)
        {
            centor.x = ballTargetpos.x / 1f;
            centor.z = ballTargetpos.z;
            isNoX = true;
            isNoZ = true;
        }
		Vector3 expectValue = centor + deviation;
		// deltaTime × 2 is the fraction of the remaining gap covered per frame.
		float smooth = Time.deltaTime;
        bool isDraging = ReplayManager.instance != null && ReplayManager.instance.isDraging;
        if (!isNoX && !isDraging)
        {
			expectValue.x = Mathf.Lerp(camPos.x,expectValue.x,smooth * 2);
		}
        if (!isNoZ && !isDraging)
        {
			expectValue.z = Mathf.Lerp(camPos.z,expectValue.z,smooth * 2);
		}
		// Past doorPos.z, horizontal movement stops while the camera's x is more than 13.6 from
		// the door's x.
		if (targetTrans.position.z > GameConfig.doorPos.z) {
			if (Mathf.Abs (camTran.position.x - GameConfig.doorPos.x) > 13.6f) {
				expectValue.x = camTran.position.x;
			}
		}
		camTran.position = expectValue;
	}

	void checkBundary(){
		Vector3 centor = getCamViewPortToPlanePos (0.5f, 0.5f);
		Transform camTran = cam.transform;
		Vector3 camPos = camTran.position;
		Vector3 deviation = camPos - centor;
		Vector3 min = getCamViewPortToPlanePos (0f,0f);
		Vector3 max = getCamViewPortToPlanePos (1f, 1f);
		float distanceX = max.x - min.x;
		float distanceY = max.z - min.z;
		if (centor.x - distanceX / 2f < minX)
        {
			centor.x = minX + distanceX / 2f;
		} else if (centor.x + distanceX / 2f > maxX){
			centor.x = maxX - distanceX / 2f;
		}

		// Only one side per axis is corrected; if the view is wider than the limits, the first
		// matching branch wins.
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
		plane.Raycast (ray, out dis);
		return ray.GetPoint (dis);
	}
}
