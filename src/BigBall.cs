/*
 * Drives a sprite ball across an orthographic view. OnEnable places it at the left or right edge,
 * at a height taken from the real 3D ball, and gives it a horizontal speed from the last ball
 * velocity, the last action and skill ratios. Update then applies gravity, floor bounces, rotation
 * and a shadow each frame, setting isOut once the ball leaves the view sideways. Free kicks,
 * penalties and academy levels with no ballComeTime keep it still while the player hasn't shot.
 */
using UnityEngine;
using System.Collections;

public class BigBall : MonoBehaviour {
	public Camera cam;
	private float _camW;
	private float _camH;
	private float _bottom;

	public float ballRadius;

	// Use this for initialization
	IEnumerator Start () {
		updatePos();
		// Yielding a number waits one frame; Start has already moved the ball once, and afterwards
		// Update keeps moving it.
		yield return 0.15f;
		_begin = true;
	}
    protected LevelData levelData
    {
        get
        {
            return LevelManager.instance.getDataByLevel(GameSession.level);
        }
    }
	void OnEnable(){

		_ballSprite = transform.Find("sprite").gameObject;
		_camW = cam.orthographicSize * 2 * cam.aspect;
		_camH = cam.orthographicSize * 2;
        ballRadius = _ballSprite.GetComponent<SpriteRenderer>().bounds.size.y/2;
		// The floor sits 40% of the view height below the camera's y.
		_bottom = cam.transform.localPosition.y - _camH * 0.4f;
		float maxXSpd = 5f;
        float minXSpd = 3.8f;
        
		GameObject realBall = GameObject.FindGameObjectWithTag("ball");
		float realBallRadius = realBall.GetComponent<MeshRenderer>().bounds.size.y/2;
        // The ball enters from the side opposite the last ball x velocity, or from a random side
        // when that is exactly 0; posRatio.x 1 means the right edge, moving left.
        posRatio.x = Random.Range(0, 1.0f) > 0.5f ? 1 : -1;
        if (GameSession.instance.lastBallVel.x > 0)
        {
            posRatio.x = -1;
        }
        else if (GameSession.instance.lastBallVel.x < 0)
        {
            posRatio.x = 1;
        }
        // The height ratio is the real ball's bottom height / 3, clamped to 0..0.5; for example,
        // 0.9 gives 0.3.
        posRatio.y = Mathf.Clamp((realBall.transform.position.y - realBallRadius) / 3.0f, 0, 0.5f);

		float ballMoveSpd = Vector3.ProjectOnPlane(GameSession.instance.lastBallVel,		Vector3.up).magnitude;

		// Horizontal real speed 0..20 maps onto 3.8..5; for example, 10 gives 4.4.
		ballMoveSpd = Mathf.Lerp(minXSpd,maxXSpd,ballMoveSpd/20f);
        if (GameSession.instance.isPlayerNotShooted && levelData.ballComeTime != 0)
        {
            // When the ball arrives on its own, speed is 5 / ballComeTime, so a longer come time
            // means a slower ball; a dribble uses 4.5.
            ballMoveSpd = maxXSpd / levelData.ballComeTime;
        }
        else if (GameSession.instance.lastAction == (int)ActionType.Dribble)
        {
			ballMoveSpd = maxXSpd*0.9f;
        }

        float speedRatio = 1;
        if (GameSession.instance.lastAction == (int)ActionType.Dribble)
        {
            speedRatio = 1 + SKillDataUtil.dribbleRatio;
        }
        else
        {
            speedRatio = 1 + SKillDataUtil.vollyRatio;
        }
        // Dividing by the skill ratio and clamping means, for example, 4.4 with a ratio of 0.5
        // gives 2.93, raised to the 3.8 minimum.
        ballMoveSpd /= speedRatio;
        float xSpd = Mathf.Clamp(ballMoveSpd, minXSpd, maxXSpd);
        Debug.LogWarning("bigBallXSpd  " + xSpd);
		if(posRatio.x>0){
			spd.x = -xSpd;
		}else{
			spd.x = xSpd;
		}

		if(GameSession.instance.lastBallVel.y>0){
			// Upward real velocity gives an initial vertical speed of vel.y / 190, clamped to
			// 0.03..0.1.
			spd.y = Mathf.Clamp(GameSession.instance.lastBallVel.y/190f,0.03f,0.1f);
		}
        if (levelData.isFreeKick || levelData.isPenalty)
        {
            if (GameSession.instance.isPlayerNotShooted && levelData.ballComeTime == 0)
            {
                posRatio = new Vector2();
                spd = Vector3.zero;

            }
        }

        if (levelData.ballComeTime == 0 && GameSession.mode == GameMode.ACADEMY && GameSession.instance.isPlayerNotShooted)
        {
            posRatio = new Vector2();
            spd = Vector3.zero;
        }

		// Start height runs from floor plus radius upward by posRatio.y times (_camH*0.6 -
		// _bottom); x is half the view width to one side of the camera.
		float startY = _bottom + ballRadius+ (_camH * 0.6f - _bottom) * posRatio.y;
		transform.localPosition = new Vector3(cam.transform.localPosition.x+ _camW/2 * posRatio.x,startY,0);

	}
	// Update is called once per frame
	void Update () {
		if(!_begin)return;
		updatePos();
	}
	void updatePos(){
		isOut = false;
		Vector3 pos = transform.localPosition;
		// Gravity is 10 per second squared; a floor hit reverses vertical speed and keeps 80% of
		// it.
		spd.y -= Time.deltaTime * 10;
		pos = pos + spd * Time.deltaTime;
		float bottom = _bottom + ballRadius;
        if (pos.y < bottom)
        {
            pos.y = bottom;
            spd.y *= -0.8f;
        }
		// Position is written only while speed exceeds 0.02.
		if(spd.magnitude>0.02f){
			transform.localPosition = pos;
		}
        
        // The out test compares x with half the view width plus the radius around x 0.
        if (pos.x < -_camW / 2 - ballRadius || pos.x > _camW / 2 + ballRadius)
        {
            isOut = true;
        }
		// Spin is -0.6*spd.x, at least 1 in size while nonzero, times 60 degrees per second; for
		// example, spd.x 4 gives -144 degrees per second.
		float rotateZ = -spd.x*0.6f;
        if (rotateZ > 0 && rotateZ < 1)
        {
            rotateZ = 1;
        }
        else if (rotateZ < 0 && rotateZ > -1)
        {
            rotateZ = -1;
        }
        _ballSprite.transform.Rotate(Vector3.forward, rotateZ * Time.deltaTime * 60);
        shadow.transform.localPosition = new Vector3(pos.x, _bottom, 0);

        // The shadow follows x along the floor and shrinks by 20% per full view height of
        // elevation.
        float s = 1 - (pos.y - _bottom) / _camH * 0.2f;
        shadow.transform.localScale = Vector3.one * s;
	}
	public bool isOut;
	Vector3 spd = new Vector3 ();
	Vector2 posRatio = new Vector2();
	public GameObject shadow;
	GameObject _ballSprite;

	private bool _begin;
}
