/*
 * Close-up panel where the player taps the ball to choose the contact point for the shot. After a
 * five-frame wait, a tap inside the ball's radius shows a hit marker, disables BigBall, and
 * schedules the panel's removal and the shot. If BigBall reports isOut first, the shot fires with
 * zero power and no contact point, and the panel deactivates. The tap's offset from the ball
 * centre, divided by the radius, becomes the touch point passed to Shoot.
 */
using UnityEngine;

public class TouchBallPanel : MonoBehaviour {
	
	private Camera _cam;
	private GameObject _ball;
	int _startFrame;

	void Start () {
		_cam = transform.Find ("Camera").GetComponent<Camera> ();
		_ball = transform.Find ("ball").gameObject;

		_startFrame = Time.frameCount;

		if (ADManager.instance != null) {
			ADManager.instance.bannerVisible = false;
		}
	}

	void OnEnable(){
		transform.Find ("hitPoint").gameObject.SetActive (false);
		clickedBall = false;
	}

	bool clickedBall;
	Vector3 _deltaPos;
	Vector2 touchPoint = new Vector2 ();
	void Update () {
		if (Time.frameCount - _startFrame < 5) {
			return;
		}

		if (clickedBall) {
			return;
		}

		if (_ball.GetComponent<BigBall> ().isOut) {
			GameSession.instance.dontCatchBall = true;
			GameObject.Find ("Ball").GetComponent<Shoot> ().shoot (GameSession.instance.shootDir,0f,Vector3.zero);		
			gameObject.SetActive (false);
		} else if (Input.GetMouseButtonDown(0)) {
			var p = _cam.ScreenToWorldPoint(Input.mousePosition);	
			var lp = _ball.transform.InverseTransformPoint (p);
			// Dropping z leaves a flat offset in the ball's local plane, which the distance check
			// compares with ballRadius.
			lp.z = 0;
			_deltaPos = lp;
			var radius = _ball.GetComponent<BigBall> ().ballRadius;
			var dis = lp.magnitude;
			if (dis <= radius) {
				transform.Find ("hitPoint").gameObject.SetActive(true);
				transform.Find ("hitPoint").GetComponent<Animator> ().enabled = true;
				var hitPos = transform.InverseTransformPoint(p);
				hitPos.z = 0;
				transform.Find ("hitPoint").transform.localPosition = hitPos;
				// The panel hides at 0.3 s and shoots at 0.45 s. DisableSelf destroys the object
				// 0.2 s later, at about 0.5 s, after shoot has run.
				Invoke ("DisableSelf", 0.3f);
				Invoke ("shoot", 0.45f);
				_ball.GetComponent<BigBall> ().enabled = false;
				clickedBall = true;
				SoundManager.playSound(SoundManager.instance.clickBall);
			}
		}
	}

	void DisableSelf(){
		GetComponentInChildren<Camera> ().enabled = false;
		Destroy (gameObject,0.2f);
	}

	void shoot(){
		var bigBall = _ball.GetComponent<BigBall> ();
		var radius = bigBall.ballRadius;
		// For example, radius 2 and offset (1, -0.5) give touchPoint (0.5, -0.25). Values lie
		// within the unit circle because the tap passed dis <= radius.
		touchPoint.x = _deltaPos.x/radius;
		touchPoint.y = _deltaPos.y/radius;
		GameSession.instance.touchPoint = touchPoint;
		GameObject.Find ("Ball").GetComponent<Shoot> ().shoot (GameSession.instance.shootDir,GameSession.instance.powerPercent,touchPoint);
	}

	void OnDestroy(){

	}
}
