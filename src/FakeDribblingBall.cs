/*
 * Carries this ball from its spawn point to targetPos while the object tagged ball is hidden, with
 * its collider and shadow turned off. A DOTween move covers the path over time seconds, and
 * onUpdate adds spin and a simple bounce on top, copying the pose to the tagged ball when
 * updateRealBallPos is set. When the tween ends, onDone shows the tagged ball and its shadow
 * again, places it just ahead in the travel direction and destroys this object.
 */
using UnityEngine;
using DG.Tweening;

public class FakeDribblingBall : MonoBehaviour {

	public float time = 3;

	public Vector3 targetPos;
	public bool updateRealBallPos = true;

	float vel = 5;
	float _acc = -10;
	float _startTime = 0;
	Vector3 _dir;

	float _radius;
	float endVelRatio = 0.3f;

	float ballRadius = 0.22f;
	Vector3 _startPos;
	GameObject _realBall;
	float _rotateSpd = 700;
	Vector3 _rotateDir;
    float spdY = 0;

    public bool autoEnd = true;
    
	void Start () {
		
		_realBall = GameObject.FindGameObjectWithTag ("ball");
		_realBall.GetComponent<MeshRenderer> ().enabled = false;
        _realBall.GetComponent<SimpleShadow>().shadowEnable = false;
        _realBall.GetComponent<Collider> ().enabled = false;

        spdY = 0;

        //将launch过来的Ball设为不可运动
        _realBall.GetComponent<Rigidbody>().velocity = Vector3.zero;

        // Kinematic, so physics does not fight the tween for the position.
        GetComponent<Rigidbody> ().isKinematic = true;
		_radius = GetComponent<Collider> ().bounds.size.x / 2;
		Vector3 startPos = transform.position;
        _startPos = startPos;

        Vector3 toTarget = targetPos - startPos;
		toTarget.y = 0;
		
		float dist = toTarget.magnitude;

		vel = 7;
		float endVel = vel / 2;
		if(startPos.y > 1){
			endVel = vel / 1.5f;
		}
		_acc = (vel / 1.9f * time - dist) * 2 / time / time;


		_startTime = Time.time;
		_dir = toTarget.normalized;

		// The spin axis is the travel direction turned 90° about Y, so the rotation rolls the ball
		// along _dir.
		_rotateDir = Quaternion.Euler (0, 90, 0) * _dir;

		runBall ();
	}

	void runBall(){

		transform.DOMove (targetPos, time).OnUpdate(onUpdate).OnComplete(onDone);

	}

	void onUpdate(){
		transform.localRotation *= Quaternion.Euler (_rotateDir * Time.deltaTime * _rotateSpd);
		_rotateSpd *= 0.99f;
		// Adds vertical speed from gravity at half strength, applied on top of the tweened
		// position.
		spdY += -9.8f * Time.deltaTime * 0.5f;
		transform.position += new Vector3 (0, spdY * Time.deltaTime, 0);
		Vector3 p = transform.position;
		// On reaching the floor at the ball's radius, downward speed is reversed and cut to 80%,
		// and anything at or below 0.01 stops the bounce.
		if (p.y < _radius) {
			p.y = _radius;
			transform.position = p;
			if (spdY < 0) {
                spdY *= -1;
			}
			spdY *= 0.8f;
			if (spdY <= 0.01f) {
				spdY = 0;
			}
		}
		if (updateRealBallPos) {
			_realBall.transform.position = transform.position;
			_realBall.transform.rotation = transform.rotation;
		}

	}

	void onDone(){
		// Snaps x and z to the target but keeps the current height.
		transform.position = new Vector3 (targetPos.x, transform.position.y, targetPos.z);
		enabled = false;

		_realBall.GetComponent <Collider> ().enabled = false;
		_realBall.GetComponent<MeshRenderer> ().enabled = true;
        _realBall.GetComponent<SimpleShadow>().shadowEnable = true;

        // Places the tagged ball 0.1 units past this object along the travel direction.
        _realBall.transform.position = transform.position + _dir.normalized * 0.1f;
        
		Destroy (gameObject);
	}
}
