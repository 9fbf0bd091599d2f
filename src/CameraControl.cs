/*
 * Picks one of three cameras at start from the horizontal gap between door and ball, then keeps
 * the main rig following the ball sideways each frame until the attempt is lost. If the gap is too
 * wide for the main view, a corner camera is used instead, and enableCam reports whichever camera
 * is active. FindRequiredSize, Zoom and Move compute a smoothly damped orthographic size and
 * position that keep both door and ball in view.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraControl : MonoBehaviour {
	public float m_DampTime = 0.2f;                 // Approximate time for the camera to refocus.
	public float m_ScreenEdgeBuffer = 4f;           // Space between the top/bottom most target and the screen edge.
	public float m_MinSize = 6.5f;                  // The smallest orthographic size the camera can be.
	public GameObject door;
	public GameObject ball;
	/// <summary>
	/// Set in Awake, so the last rig to wake replaces any earlier one.
	/// </summary>
	public static CameraControl instance;
	public Camera leftConnorCam;
	public Camera rightConnorCam;

	private Camera m_Camera;
	private float m_ZoomSpeed;                      // Reference speed for the smooth damping of the orthographic size.
	private Vector3 m_MoveVelocity;                 // Reference velocity for the smooth damping of the position.
	private Vector3 m_DesiredPosition;              // The position the camera is moving towards.
	private float doorToTopDis = 8f;
	/// <summary>
	/// Margin in world units kept between the ball and the left or right edge of the view when the
	/// start position is set.
	/// </summary>
	private float doorToLineDis = 2f;

	private void Awake ()
	{
		instance = this;
		m_Camera = GetComponentInChildren<Camera> ();
	}
	
	private void FixedUpdate ()
	{
	}
	
	private void Move ()
	{
		transform.position = Vector3.SmoothDamp (transform.position, m_DesiredPosition, ref m_MoveVelocity, m_DampTime);
	}

	private void Zoom ()
	{
		float requiredSize = FindRequiredSize ();
		m_Camera.orthographicSize = Mathf.SmoothDamp (m_Camera.orthographicSize, requiredSize, ref m_ZoomSpeed, m_DampTime);
	}

	/// <summary>
	/// Orthographic size is half the view height, so horizontal offsets are divided by aspect.
	/// Example: aspect 1.5, ball 9 units right of the rig gives 6; adding the buffer of 4 gives 10,
	/// which is above the 6.5 floor.
	/// </summary>
	private float FindRequiredSize ()
	{
		Vector3 desiredLocalPos = Vector3.zero;
		float size = 0f;

		List<Vector3> poss = new List<Vector3> ();
		poss.Add (door.transform.position);
		poss.Add (ball.transform.position);

		for (int i = 0; i < poss.Count; i++)
		{
			Vector3 desiredPosToPoint = transform.InverseTransformPoint(poss[i]);
			Vector3 desiredPosLocal = desiredPosToPoint - desiredLocalPos;
			size = Mathf.Max (size, Mathf.Abs (desiredPosLocal.y));
			size = Mathf.Max (size, Mathf.Abs (desiredPosLocal.x) / m_Camera.aspect);
		}

		size += m_ScreenEdgeBuffer;
		size = Mathf.Max (size, m_MinSize);
		
		return size;
	}

	void Start() {
		// Full visible width, 2 × size × aspect. Example: size 5, aspect 1.6 gives 16; less the
		// fixed margins, maxDiff is 8.335.
		float width = m_Camera.orthographicSize * m_Camera.aspect * 2;
		float diff = door.transform.position.x - ball.transform.position.x;
		float maxDiff = width - 3.665f - 4f;

		// The door lies far to the right of the ball, so the left corner camera is used. The next
		// branch handles the mirror case. Otherwise the main camera stays on.
		if (diff > maxDiff) {
			rightConnorCam.enabled = false;
			leftConnorCam.enabled = true;
			m_Camera.enabled = false;
		} else if (diff < -maxDiff) {
			rightConnorCam.enabled = true;
			leftConnorCam.enabled = false;
			m_Camera.enabled = false;
		} else {
			m_Camera.enabled = true;
			rightConnorCam.enabled = false;
			leftConnorCam.enabled = false;
			SetStartPositionAndSize();
		}
	}
	
	/// <summary>
	/// The right camera is checked first. Start enables at most one corner camera, so the order
	/// only matters if other code enables both.
	/// </summary>
	public Camera enableCam {
		get {
			if (rightConnorCam.enabled) {
				return rightConnorCam;
			} else if (leftConnorCam.enabled) {
				return leftConnorCam;
			} else {
				return m_Camera;
			}
		}
	}
	
	void Update() {
		// Following stops once the attempt is lost, so the view holds still on the final position.
		if (!GameSession.instance.isLose)
			restrainX ();
	}
	
	public void SetStartPositionAndSize ()
	{
		// Half width here. Example: half width 8, rig at x 0, ball at x -7: the offset 7 exceeds
		// 6, so the rig moves 1 left and the ball sits exactly 6 units from centre. If the ball is
		// within range, the rig is centred at x 0.
		float width = m_Camera.orthographicSize * m_Camera.aspect;

		if (transform.position.x - ball.transform.position.x > width - doorToLineDis) {
			transform.position = transform.position - new Vector3(transform.position.x - ball.transform.position.x - (width - doorToLineDis), 0, 0);
		} else if (transform.position.x - ball.transform.position.x < -(width - doorToLineDis)) {
			transform.position = transform.position - new Vector3(transform.position.x - ball.transform.position.x + (width - doorToLineDis), 0, 0);
		} else {
			transform.position = new Vector3(0, transform.position.y, transform.position.z);
		}
	}
	
	/// <summary>
	/// The ball's x is in rig-local space but adjusts the rig's world x, which assumes the rig has
	/// no rotation or scale on x. The target moves by however far the ball is inside the 2-unit
	/// edge band.
	/// </summary>
	private void restrainX() {
		float width = m_Camera.orthographicSize * m_Camera.aspect;

		Vector3 ballInCamPos = transform.InverseTransformPoint (ball.transform.position);
		Vector3 target = transform.position;

		float range = 2f;

		if (ballInCamPos.x < -width + range) {
			target.x -= -width + range - ballInCamPos.x;
		} else if (ballInCamPos.x > width - range) {
			target.x += ballInCamPos.x - width + range;
		}

		// Lerp with deltaTime × 1 closes only a small fraction of the gap each frame (about 1/60
		// at 60 fps), so the rig drifts rather than snaps.
		transform.position = Vector3.Lerp (transform.position, target, Time.deltaTime * 1f);
	}
}
