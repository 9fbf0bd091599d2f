/*
 * Handles the kicker during a free kick. Start records this player as last hitter and ball holder,
 * and seeds the aim from the door and ball positions. While no shot is under way, Update keeps the
 * player 4 units behind the ball along the aim and turns him to face the opposite way. shoot
 * starts the run coroutine, which hands over to the base shot once the player reaches the ball.
 */
using UnityEngine;
using System.Collections;

public class FreeKickAI : ShootAI {
    Vector3 shootDir = new Vector3(0,0,-1);


    protected override void Start () {
		base.Start ();
		_ani.playAni ("freekick_stand");

		GameSession.instance.lastHitBallPlayer = gameObject;
        GameSession.instance.HoldingBallTeamMate=gameObject;
        
        // ball minus door, flattened: for example, with the door at z 50 and the ball at z 30,
        // this points toward -z, so updatePos stands the player on the side of the ball away from
        // the door.
        shootDir = -(_door.transform.position-_ball.transform.position);
        shootDir.y=0;
        updatePos();

        GameSession.instance.lastAction=(int)ActionType.FreeKick;
    }

    protected override void setBallPos(){

    }

	protected override string getShootAniName() {
		if(isCurveShoot){
			return "shoot_free";
		}
		return "shoot_low";
	}

	/// <summary>
	/// A curve shot needs both an off-centre touch and enough power: touchPoint.x of -0.25 with
	/// powerPercent 0.5 gives "shoot_free", while the same touch at power 0.3 gives "shoot_low".
	/// </summary>
	bool isCurveShoot{
		get{
			return Mathf.Abs (GameSession.instance.touchPoint.x) >= 0.2f
   				&& GameSession.instance.powerPercent>0.3f;
		}
	}
   


	protected override void Update () {
		base.Update ();
        adjustMoveRotation();
        if(!_shooting && !GameSession.instance.shooted){
            // The aim is copied from GameSession.shootDir only while powerPercent is nonzero; it
            // is negated so the player stands opposite the shot direction.
            if(GameSession.instance.powerPercent!=0){
                shootDir = GameSession.instance.shootDir * -1;
            }
            updatePos();
        }
    }

    private void updatePos(){
        Vector3 dir = _ball.transform.position - transform.position;
        dir.y = 0;
        dir = dir.normalized;

        // With t of 1, Lerp returns shootDir.normalized itself, so the spot is 4 units from the
        // ball along shootDir, on the ground.
        Vector3 fixDir = Vector3.Lerp(dir, shootDir.normalized, 1);
        Vector3 pos = fixDir * 4f;
        pos += _ball.transform.position;
        pos.y = 0;

        float armLen = 0.3f;
        CamType camType = LevelManager.instance.getDataByLevel(GameSession.level).camType;
        // On these camera types x is kept armLen (0.3) inside the camera's x limits at that z; on
        // any other camera only z is capped at 2 past the door.
        if (camType == CamType.FULL || camType == CamType.LEFT_SIDE || camType == CamType.RIGHT_SIDE) {
            if(pos.x > InitScene.instance.enableCam.getMaxX(pos.z)-armLen){
                pos.x = InitScene.instance.enableCam.getMaxX(pos.z)-armLen;
            }else if(pos.x < InitScene.instance.enableCam.getMinX(pos.z) + armLen){
                pos.x = InitScene.instance.enableCam.getMinX(pos.z)+armLen;
            }
        }else if (pos.z > _door.transform.position.z + 2) {
            pos.z = _door.transform.position.z + 2;
        }

        transform.position = pos;
    }




 public override void shoot () {
        GetComponent<Rigidbody>().isKinematic=false;
        GameSession.instance.lastHitBallPlayer = gameObject;
        _shooting = true;
        _ani.playAni ("run", true);
        StartCoroutine (run ());
    }



    /// <summary>
    /// Each frame this sets a flat velocity toward the ball at APlayer.maxSpd; within 1 unit it
    /// calls the base shot, cuts the velocity to 70 percent and ends.
    /// </summary>
    private IEnumerator run () {
        while (true) {
            if (Vector3.Distance (transform.position, _ball.transform.position) <= 1) {
                base.shoot ();
                GetComponent<Rigidbody> ().velocity *= 0.7f;
                yield break;
            }

            Vector3 dir=_ball.transform.position - transform.position;
            dir.y=0;
            dir=dir.normalized;

            Vector3 vel=dir * GetComponent<APlayer>().maxSpd;
            vel.y=0;
            GetComponent<Rigidbody>().velocity = vel;

            yield return null;
        }
    }

    protected virtual void adjustMoveRotation() {
        // Negating the aim makes the player face away from his standing spot, across the ball; the
        // Lerp factor of deltaTime*5 turns him gradually.
        Vector3 velDir = shootDir.normalized*-1;
        velDir.y=0;
        if (velDir != Vector3.zero) {
            transform.rotation = Quaternion.Lerp (transform.rotation, Quaternion.LookRotation (velDir), Time.deltaTime * 5);
        }
    }
}
