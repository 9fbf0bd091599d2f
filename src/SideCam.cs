/*
 * Side-view camera built on ACam. init records the starting zoom and rotation and derives x limits
 * centred on the door from the visible ground width. After a goal it waits half a second, then
 * eases toward the teammate holding the ball, zooming in and tilting down. The x limits narrow or
 * widen with distance from the door.
 */
using UnityEngine;

public class SideCam : ACam {
    private Camera _cam;
    private float _totalX;
    private Quaternion _orgQuaternion;
    private float _orgOrthographicSize;
    public bool isLeftCam = true;
    /// <summary>
    /// Angle in degrees that getMinX/getMaxX use to slant the x limits with depth.
    /// </summary>
    private float _camRotateY = 20;
    private float _startTime;

	override public void init(){
		_cam = this.GetComponent<Camera> ();
        _orgOrthographicSize = _cam.orthographicSize;
        _orgQuaternion = _cam.transform.rotation;
        // Visible ground width along the bottom edge of the view, from viewport x 0 to 1.
        _totalX = getWorldPosByViewPort(_cam, new Vector3(1, 0, 0)).x - getWorldPosByViewPort(_cam, new Vector3(0, 0, 0)).x;
        Vector3 left = getWorldPosByViewPort(_cam, new Vector3(0, 0, 0));
        _maxZ = door.transform.position.z;
        _minZ = left.z;
        Vector3 right = getWorldPosByViewPort(_cam, new Vector3(1, 1, 0));
        Vector3 doorPos = door.transform.position;
        // The inherited x limits are one view-width wide, centred on the door.
        _minX = doorPos.x - _totalX / 2f;
        _maxX = doorPos.x + _totalX / 2f;
    }

    void Update()
    {
        // Records the time once, the first frame isGoal is seen while _startTime is still 0.
        if (GameSession.instance.isGoal && _startTime == 0) {
            _startTime = Time.time;
        }
        if (Time.time - _startTime < 0.5f) {
            return;
        }
        if (GameSession.mode != GameMode.ACADEMY && (_cam != null && _cam.enabled && GameSession.instance.isGoal && GameSession.instance.HoldingBallTeamMate != null))
        {
            Vector3 centor = getWorldPosByViewPort(_cam,new Vector3(0.5f,0.5f,0.5f));
            // Offset from the camera to its view-centre ground point; subtracting it from the
            // teammate's position puts the teammate at the view centre, at the camera's current
            // height.
            Vector3 deviation = centor - this.transform.position;
            Vector3 camPos = GameSession.instance.HoldingBallTeamMate.transform.position - deviation;
            camPos.y = this.transform.position.y;
            this.transform.position = Vector3.Lerp(this.transform.position, camPos, Time.deltaTime*1);
            // Eases toward 70% of the starting zoom and a further 10° pitch.
            _cam.orthographicSize = Mathf.Lerp(_cam.orthographicSize, _orgOrthographicSize * 0.7f, Time.deltaTime * 0.8f);
            _cam.transform.rotation = Quaternion.Lerp(_cam.transform.rotation, _orgQuaternion * Quaternion.Euler(10, 0, 0), Time.deltaTime * 0.5f);
        }
    }

    override public void putBall(GameObject door, GameObject ball)
    {
        Transform tran = ball.transform;
        Vector3 ballPos = ratioToPos(levelData.ballPos);
        Vector3 up = Vector3.up;
        Bounds bound = ball.GetComponent<MeshRenderer>().bounds;
        Vector3 ballSize = bound.size;
        // Lifts the ball by half its render-bounds height so it rests on the ground point given by
        // levelData.ballPos.
        Vector3 newPos = ballPos + up * ballSize.y * 0.5f;
        ball.transform.position = newPos;
        tran.position = newPos;
        GameSession.instance.realBallPos = ball.transform.position;
    }

	override public float getMaxX(float z)
    {
        // Example: tan(20°) ≈ 0.364, so 10 units before the door shifts the limit by about 3.64,
        // subtracted for the left camera and added for the right.
        float shift = (door.transform.position.z - z) * Mathf.Tan(_camRotateY * Mathf.Deg2Rad);
        if (isLeftCam)
            return _maxX - shift;
        else
            return _maxX + shift;
    }

	override public float getMinX(float z)
    {
        float shift = (door.transform.position.z - z) * Mathf.Tan(_camRotateY * Mathf.Deg2Rad);
        if (isLeftCam)
            return _minX - shift;
        else
            return _minX + shift;
    }
}
