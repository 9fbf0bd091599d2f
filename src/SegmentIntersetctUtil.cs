/*
 * Tests whether two segments cross when projected onto the x–z plane, ignoring y. Four
 * bounding-box checks reject segments that cannot meet, then two cross-product sign tests confirm
 * that each segment straddles or touches the other's line.
 */
using UnityEngine;

public class SegmentIntersetctUtil
{

    /// <summary>
    /// 2D cross product of (a − c) and (b − c) in x–z; its sign tells which side of line c–a point
    /// b lies on.
    /// </summary>
    private static float mult(Vector3 a, Vector3 b, Vector3 c)
    {
        return (a.x - c.x) * (b.z - c.z) - (b.x - c.x) * (a.z - c.z);
    }

    public static bool intersect(Vector3 aa, Vector3 bb, Vector3 cc, Vector3 dd)
    {

        if (Mathf.Max(aa.x, bb.x) < Mathf.Min(cc.x, dd.x))
        {
            return false;
        }

        if (Mathf.Max(aa.z, bb.z) < Mathf.Min(cc.z, dd.z))
        {
            return false;
        }

        if (Mathf.Max(cc.x, dd.x) < Mathf.Min(aa.x, bb.x))
        {
            return false;
        }

        if (Mathf.Max(cc.z, dd.z) < Mathf.Min(aa.z, bb.z))
        {
            return false;
        }

        // Example: aa(0,0), bb(2,2), cc(0,2), dd(2,0) give -4 × -4 = 16 here, so it does not
        // return false. Zero products count as touching, so shared endpoints return true.
        if (mult(cc, bb, aa) * mult(bb, dd, aa) < 0)
        {
            return false;
        }

        if (mult(aa, dd, cc) * mult(dd, bb, cc) < 0)
        {
            return false;
        }

        return true;
    }

}
