/*
 * Chooses dribble directions for a player. It fans rays across the player's facing, keeps those
 * that stay on screen and clear of nearby targets, and orders them by how close they are to a
 * heading halfway between the facing and the goal. find must be called first, since it stores the
 * transform, targets and door direction that the other methods read.
 */
using System.Collections.Generic;
using UnityEngine;
public class DribbleDirFinder
{
    const int _totalRays = 20;
    const float _minDisAfterMove=3;
    float _rayDis = 10;
    float _maxHalfDegree = 30;
    Vector3 _doorPos;
    Transform _myTrans;
    List<GameObject> _targets;
    /// <summary>
    /// Holds every candidate from the last call, accepted or not, and is replaced on each call.
    /// </summary>
    public List<Vector3> allDirs = new List<Vector3>();
    public List<Vector3> find(Transform myTrans, Vector3 doorPos, List<GameObject> targets, float rayDis, float maxHalfDegree)
    {
        _doorPos = doorPos;
        _myTrans = myTrans;
        _targets = targets;
        _rayDis = rayDis;
        _maxHalfDegree = maxHalfDegree;
        toDoorDir = doorPos - myTrans.position ;
        toDoorDir.y = 0;
        toDoorDir = toDoorDir.normalized;
        return getBestDirs();
    }

    List<Vector3> getBestDirs()
    {

        Quaternion facingQ = _myTrans.rotation;
        Quaternion maxRightQ = facingQ * Quaternion.Euler(0, _maxHalfDegree, 0);
        Quaternion maxLeftQ = facingQ * Quaternion.Euler(0, -_maxHalfDegree, 0);
        List<Vector3> dirs = new List<Vector3>();
        allDirs = new List<Vector3>();
        // The loop is inclusive, so 21 rays are cast; with a 30 degree half angle they sit about 3
        // degrees apart, from right to left.
        for (int i = 0; i <= _totalRays; i++)
        {
            Quaternion q = Quaternion.Lerp(maxRightQ, maxLeftQ, i * 1.0f / _totalRays);
            Vector3 dir = (q * Vector3.forward);
            // Any ray pointing to negative world z is reversed, so every candidate ends with a
            // non-negative z.
            if (dir.z < 0)
            {
                dir *= -1;
            }
            dir = dir.normalized;
            allDirs.Add(dir);
        }
        dirs = allDirs.FindAll((p)=>{
            return checkDirEnable(p);
        });
        
        sortBestDir(dirs);
        return dirs;
    }

    bool checkDirEnable(Vector3 dir)
    {

        // The tested point lies half a unit beyond the ray length along the direction.
        Vector3 myPos = _myTrans.position+dir.normalized*(_rayDis+0.5f);
        // 判断是否在屏幕内
        if (CheckIsGameOver.instance.isBallOutOfCamera(myPos))
        {
            return false;
        }

        for (int i = 0; i < _targets.Count; i++)
        {
            GameObject target = _targets[i];

            Vector3 dirToTarget = target.transform.position - _myTrans.position;
            dirToTarget.y = 0;
            Vector3 targetPredictPos = getTargetPredictPos(target);
            Vector3 dirToTargetPredict = targetPredictPos - _myTrans.position;
            dirToTargetPredict.y = 0;
            //如果在背后则不阻碍
            if (Vector3.Dot(_myTrans.forward, dirToTarget.normalized) < 0.1f)
            {
                continue;
            }

            // A target within ray length blocks every direction less than 30 degrees from it.
            if (Mathf.Abs(Vector3.Angle(dirToTargetPredict, dir)) < 30 && Vector3.Distance(_myTrans.position, target.transform.position) <= _rayDis)
            {
                return false;
            }

            // A direction is also rejected when its end point would land within 3 units of a
            // target.
            if (Vector3.Distance(myPos, targetPredictPos) < _minDisAfterMove)
            {

                return false;
            }
        }

        return true;
    }

    Vector3 getTargetPredictPos(GameObject target)
    {
        return target.transform.position;
    }

    Vector3 toDoorDir;

    void sortBestDir(List<Vector3> dirs)
    {
        Vector3 referDir = Vector3.Lerp(toDoorDir, _myTrans.forward, 0.5f);
        referDir.y = 0;
        dirs.Sort((Vector3 p1, Vector3 p2) =>
        {
            float angle1 = Vector3.Angle(p1, referDir);
            float angle2 = Vector3.Angle(p2, referDir);
            if (angle1 < angle2)
            {
                return -1;
            }
            else if (angle1 > angle2)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        });
    }
}
