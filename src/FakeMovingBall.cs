/*
 * Moves this ball toward targetPos over the level's ballComeTime, with half-strength gravity
 * bouncing it off the ground. Meanwhile the object tagged ball is hidden and follows this ball's
 * position and rotation on each physics step. Shortly before the time runs out it stores the final
 * velocity in GameSession.lastBallVel, shows the tagged ball again, hides itself and is destroyed
 * 1.5 s later.
 */
using UnityEngine;
using DG.Tweening;

public class FakeMovingBall : MonoBehaviour {
	public Vector3 targetPos;

	float time = 3;

	float _radius;

	float _spd = 1;
	Vector3 _vel = new Vector3();
	Vector3 _dir;
	Rigidbody _rig;
	float _startTime;

	GameObject _realBall;
	Vector3 startPos;
	void Start () {

		_realBall = GameObject.FindGameObjectWithTag ("ball");
        _realBall.GetComponent<MeshRenderer>().enabled = false;
        _realBall.GetComponent<SimpleShadow>().enabled = false;
		time = LevelManager.instance.getDataByLevel (GameSession.level).ballComeTime;
		_radius = GetComponent<Collider> ().bounds.size.x / 2;
		Vector3 toTarget = targetPos - transform.position;
		toTarget.y = 0;
		// Horizontal speed is distance over time: 12 units in 3 s gives 4 units per second.
		_spd = toTarget.magnitude / time;
		_dir = toTarget.normalized;
		_rig = GetComponent<Rigidbody> ();
		_rig.isKinematic = true;
		_vel = _dir * _spd;

		startPos = transform.position;
		_startTime = Time.time;

		transform.Find ("tail").gameObject.SetActive (true);


	}

	void FixedUpdate(){
		Vector3 p = transform.position;
		_vel.y += -9.8f * Time.deltaTime * 0.5f;
		transform.position += _vel * Time.deltaTime;
		// The bounce also triggers once the ball has passed targetPos, because the dot product
		// turns non-positive when the ball is no longer on the start side of the target.
		if (p.y < _radius || Vector3.Dot (startPos - targetPos, p - targetPos) <= 0) {
			p.y = _radius;
			transform.position = p;
			if (_vel.y < 0) {
				_vel.y *= -1;
			}
			_vel.y *= 0.8f;
		}

		transform.localRotation *= Quaternion.Euler (0, 0, -_vel.x*2);
		_realBall.transform.position = transform.position;
		_realBall.transform.rotation = transform.rotation;

		// Finishes 0.05 s early; setting enabled to false stops further FixedUpdate calls.
		if (Time.time - _startTime >= time - 0.05f) {
			GameSession.instance.lastBallVel = _vel;
			_vel = Vector3.zero;
            _realBall.GetComponent<MeshRenderer>().enabled = true;
            _realBall.GetComponent<SimpleShadow>().enabled = true;
            GetComponent <Collider> ().enabled = false;
			GetComponent<MeshRenderer> ().enabled = false;
			GetComponent<Rigidbody> ().isKinematic = true;
			enabled = false;
			Destroy (gameObject,1.5f);
			Destroy (GetComponent<SimpleShadow> ());
		}
	}
}
