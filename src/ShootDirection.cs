/*
 * Draws the aiming dash line while the ball is dragged. Each LateUpdate places the line ahead of
 * the ball along GameSession.shootDir, with length scaled by powerPercent. It trims the line at
 * the nearest boundary hit and sets its scroll speed. It relies on a DragBallDirtection on the
 * same object for the ball, the drag state and the drag distance.
 */
using UnityEngine;
using DG.Tweening;

public class ShootDirection : MonoBehaviour
{
    public float maxDis = 50;
    GameObject dashLinePrefab;
    GameObject _dashLine;
    DragBallDirtection _dbd;
    /// <summary>
    /// 足球半径
    /// </summary>
    float _ballRadius = 1;

    void Start()
    {
        dashLinePrefab = Resources.Load<GameObject>("dashline/DashLine");
        _dbd = GetComponent<DragBallDirtection>();

        _dashLine = GameObject.Instantiate(dashLinePrefab);
        _dashLine.transform.SetParent(transform.parent);
        // Half the collider's width, so the cast stops the line where the ball itself would touch
        // a boundary.
        _ballRadius = _dbd.ball.GetComponent<Collider>().bounds.size.x / 2;
    }


    void LateUpdate()
    {
        if (_dbd.isDragingBall)
        {
            Vector3 p1 = _dbd.ball.transform.position;
            // The line starts past the drag handle: at full power it begins maxDragDis + 1 ahead
            // of the ball.
            p1 += GameSession.instance.shootDir * GameSession.instance.powerPercent * (_dbd.maxDragDis + 1);
            p1.y = 0.2f;
            Vector3 p2 = p1 + GameSession.instance.shootDir * GameSession.instance.powerPercent * maxDis;
            p2.y = 0.3f;

            var ray = new Ray();
            ray.origin = p1;
            ray.direction = GameSession.instance.shootDir;
            bool bumpToWall = false;

            // Mask limits the cast to boundary; the nearest boundary hit shortens the line.
            float nearest = float.MaxValue;
            // The cast runs the full maxDis from p1, so a boundary beyond the power-scaled p2 can
            // still pull p2 outward to the hit point.
            foreach (var h in Physics.SphereCastAll(ray, _ballRadius, maxDis, 1 << LayerMask.NameToLayer("boundary")))
            {
                if (h.collider.gameObject.layer == LayerMask.NameToLayer("boundary") && h.distance < nearest)
                {
                    p2 = h.point;
                    nearest = h.distance;
                }
            }
            
            refreshView(p1, p2);
            _dashLine.SetActive(true);
        }
        else
        {
            _dashLine.SetActive(false);
        }
    }

    void refreshView(Vector3 p1, Vector3 p2)
    {
        // Both ends are set to the ball's height, replacing the y values set in LateUpdate.
        p1.y = _dbd.ball.transform.position.y;
        p2.y = p1.y;

        // Once the ball is at or past the goal's z, the line shrinks to a single point.
        if (p1.z >= GameConfig.doorPos.z)
        {
            p2 = p1;
        }
        _dashLine.GetComponent<DashLine>().setPos(p1, p2);
        
            if (_dbd.isRealDrag)
            {
               
                _dashLine.GetComponent<DashLine>().scrollSpeed = GameSession.instance.powerPercent * 7;
            }
            else
            {
            
                // Outside a real drag, speed comes from a fixed tutorial power instead of the live
                // one.
                _dashLine.GetComponent<DashLine>().scrollSpeed = powerPercentForTuto * 7;
            }
       

    }



    /// <summary>
    /// Fixed power per tutorial type: the speed becomes 5 for type 1, 4 for type 3 and 6 otherwise.
    /// </summary>
    float powerPercentForTuto
    {
        get
        {
            int tutoType = LevelManager.instance.getDataByLevel(GameSession.level).tuto;
            if (tutoType == 1)
            {
                return 10f / 14;
            }
            else if (tutoType == 2)
            {
                return 12f / 14;
            }
            else if (tutoType == 3)
            {
                return 8f / 14;
            }
            else
            {
                return 12f / 14;
            }
        }
    }
}
