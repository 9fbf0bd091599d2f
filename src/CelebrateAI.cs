/*
 * Runs a player's post-score celebration. Start picks a random ground point near the door and
 * records the start time. While this object is the HoldingBallTeamMate, goalRun steers its
 * rigidbody toward that point each frame. The run ends when 1.8 seconds pass or the player comes
 * within about 2.83 units (a squared distance of 8); slide() then sets _isSlide, and FixedUpdate
 * holds the slide upright from then on. Before the slide, a click on the ball-holding teammate
 * clears _canMove and makes this body tumble.
 */
using UnityEngine;

public class CelebrateAI : BaseAI {

	private float celebrateTime;
	private Vector3 celebratePos;
	private bool _isSlide;

	private bool _canMove = true;

	void Start(){
		// Freezing only X and Z rotation lets the body yaw toward its target without tipping over
		// while it runs.
		GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
		var camType = LevelManager.instance.getDataByLevel(GameSession.level).camType;
		// Outside corner cameras the target sits up to 50 units to either side of the door, and 30
		// units ahead of or behind the player in z: ahead when the door is more than 15 units
		// further in z. Corner cameras only pull the target 0 to 50 units back in z from the door.
		if(camType != CamType.LEFT_CORNOR && camType != CamType.RIGHT_CORNOR){
			celebratePos = _door.transform.position + new Vector3(Random.Range(-50f, 50f), 0f, 0f);
			if(_door.transform.position.z - transform.position.z > 15f){
				celebratePos.z = transform.position.z + 30f;
			}else{
				celebratePos.z = transform.position.z - 30f;
			}
		}else{
			celebratePos = _door.transform.position + new Vector3(0f, 0f, Random.Range(0f, -50f));
		}
		celebratePos.y = 0f;

		// Starts the 1.8 second limit that goalRun checks.
		celebrateTime = Time.time;
	}

	void Update(){
		goalRun();
		// Clicks count only before the slide and while movement is allowed; once _canMove is
		// false, the tumble cannot fire again.
		if(_canMove && !_isSlide){
			if(Input.GetMouseButtonDown(0)){
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit[] hits = Physics.RaycastAll(ray);
				for(int i=0;i<hits.Length;i++){
					var player = hits[i].collider.GetComponentInParent<BasePlayer>();
					if(player != null){
						if(player.gameObject == GameSession.instance.HoldingBallTeamMate){
							Debug.LogWarning("CLCIK PLAYER");
							_canMove = false;
							_ani.playAni("stand1");
							GetComponent<BasePlayer>().disableAni = true;
							// All constraints are released so the 10/10 forward and up impulse and
							// the 130 torque about local X can pitch the body over.
							GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
							GetComponent<Rigidbody>().MovePosition(transform.position + Vector3.up * 0.1f);
							GetComponent<Rigidbody>().AddForce(transform.forward * 10f + Vector3.up * 10f, ForceMode.Impulse);
							GetComponent<Rigidbody>().AddRelativeTorque(new Vector3(130f, 0f, 0f), ForceMode.Impulse);
							GetComponent<Collider>().material.dynamicFriction = 0.2f;
							GetComponent<SimpleShadow>().isCapsule = true;
						}
					}
				}

			}
		}
	}

	void goalRun(){
		float speed = 5f;
		Vector3 moveDir = Vector3.zero;
		float moveSpeed = speed;
		if(_canMove && GameSession.instance.HoldingBallTeamMate == this.gameObject && !_isSlide){
			GetComponent<BasePlayer>().goalRun();
			moveDir = celebratePos;
			moveSpeed = speed;
			// Either limit ends the run; the elapsed-time check also covers a target the player
			// never reaches.
			if((Time.time - celebrateTime) > 1.8f || Vector3.SqrMagnitude(transform.position - celebratePos) < 8f){
				_canMove = false;
				slide();
			}
		}

		if(_canMove && !_isSlide){
			Vector3 dir = moveDir - transform.position;
			transform.rotation = Quaternion.LookRotation(dir);
			dir.y = 0;
			dir = dir.normalized;
			transform.GetComponent<Rigidbody>().velocity = dir * moveSpeed;
		}
	}

	/// <summary>
	/// Locks all rotation and drops friction to 0.1, so the body glides on the velocity it already
	/// has.
	/// </summary>
	void slide(){
		GetComponent<BasePlayer>().slide();
		GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
		GetComponent<Collider>().material.dynamicFriction = 0.1f;
		_isSlide = true;
	}

	/// <summary>
	/// Runs on each physics step during the slide: it clears pitch and spin and re-applies the
	/// slide pose.
	/// </summary>
	void FixedUpdate(){
		if(_isSlide){
			var rot = transform.rotation.eulerAngles;
			rot.x = 0f;
			transform.rotation = Quaternion.Euler(rot);
			GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
			GetComponent<BasePlayer>().slide();
		}
	}
}
