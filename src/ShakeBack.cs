/*
 * Makes an object wobble when hit. onHit turns the impact velocity into an angular speed, and
 * Update integrates that speed into an X-axis tilt of the "graphic" child. A restoring pull toward
 * zero and a constant friction slow the tilt until it snaps upright.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShakeBack : MonoBehaviour
{

	private float height;
	private float _rotation;
	private float _spd;
	private Transform _graphicTrans;
	private Transform myTrans;
	/// <summary>
	/// Size of the restoring acceleration in degrees per second squared, before scaling by tilt.
	/// </summary>
	private float _damp = 150;
	/// <summary>
	/// Converts the speed set by addRotateSpd into degrees per second.
	/// </summary>
	private float spdRatio = 60;

	private float friction = 20;
	
	void Start ()
	{
		myTrans = transform;
		_graphicTrans = transform.Find ("graphic");
		height = GetComponentInChildren<MeshRenderer> ().bounds.size.y;
	}

	public void addRotateSpd (float spd)
	{
		_spd = spd;
	}

	public void onHit (Vector3 hitPoint, Vector3 vel)
	{
		// Height of the hit relative to the object's height, remapped to 0.1–1 so that low hits
		// still move it. A hit at half height gives 0.1 + 0.9 × 0.5 = 0.55.
		float distY = (hitPoint.y - myTrans.position.y) / height;
		distY = 0.1f + 0.9f * distY;
		Vector3 worldVec = myTrans.rotation * Vector3.forward;
		if (worldVec == Vector3.zero) {
			worldVec = Vector3.forward;
		}
		// Only the horizontal velocity along the object's forward axis counts, and the result is
		// clamped to ±6.
		vel.y = 0;
		float forwardSpd = Vector3.Dot (worldVec.normalized, vel);
		float spd = forwardSpd * distY;
		if (spd > 6) {
			spd = 6;
		}
		if (spd < -6) {
			spd = -6;
		}
		addRotateSpd (spd);
	}

	void Update ()
	{
		if (_rotation == 0 && _spd == 0) {
			return;
		}
		// The tilt grows by the speed, then the speed is pushed against the tilt's sign.
		_rotation += _spd * Time.deltaTime * spdRatio;
		float dir = 1;
		if (_rotation > 0) {
			dir = -1;
		} else {
			dir = 1;
		}
		float acc = dir * _damp * Time.deltaTime;
		// The pull scales with the tilt and reaches full strength at 5 degrees; at 2.5 degrees it
		// is half strength.
		acc *= Mathf.Min (1, Mathf.Abs (_rotation) / 5);
		_spd = _spd + acc;
		if (_spd > 0) {
			_spd -= friction * Time.deltaTime;
			if (_spd < 0) {
				_spd = 0;
			}
		} else {
			_spd += friction * Time.deltaTime;
			if (_spd > 0) {
				_spd = 0;
			}
		}
		// Snaps to rest once the tilt is under 0.6 degrees and nearly still, which ends later
		// Update work through the early return.
		if (Mathf.Abs (_rotation) < 0.6f && Mathf.Abs(_spd) < 0.01f) {
			_spd = 0;
			_rotation = 0;
		}

		Vector3 euler = _graphicTrans.rotation.eulerAngles;
		_graphicTrans.rotation = Quaternion.Euler (_rotation, euler.y, euler.z);

	}
}
