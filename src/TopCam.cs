/*
 * Eases this camera toward a target camera. startLerp records the target and disables it. Each
 * Update then moves position, rotation and orthographic size part of the way toward it.
 */
using UnityEngine;


public class TopCam : MonoBehaviour {
	public Camera _targetCam;
	float _startTime;
	float _startSize;
	Quaternion _startQuaternion;
	Vector3 _startPos;
	float _duration = 5.0f;

	public void startLerp(Camera target){
		_targetCam = target;
		_targetCam.enabled = false;
		_startTime = Time.time;
		_startSize = GetComponent<Camera> ().orthographicSize;
		_startPos = transform.position;
		_startQuaternion = transform.rotation;
	}
			
	// Update is called once per frame
	void Update () {
		// The start values are re-read every frame, so each Lerp covers only a share of what is
		// left: deltaTime*2, about 3.3% at 60 fps, for position and rotation, and half that for
		// size. Movement slows as the camera nears the target.
		_startSize = GetComponent<Camera> ().orthographicSize;
		_startPos = transform.position;
		_startQuaternion = transform.rotation;

		transform.position = Vector3.Lerp(_startPos, _targetCam.transform.position, Time.deltaTime * 2.0f);
		GetComponent<Camera> ().orthographicSize = Mathf.Lerp (_startSize, _targetCam.orthographicSize, Time.deltaTime);
		transform.rotation = Quaternion.Lerp (_startQuaternion, _targetCam.transform.rotation, Time.deltaTime * 2.0f);
	}
}
