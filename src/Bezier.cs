using UnityEngine;

/// <summary>A cubic Bezier curve from p0 to p3, with each handle given relative to its end point.</summary>
public class Bezier
{
	public Vector3 p0;
	public Vector3 p1;
	public Vector3 p2;
	public Vector3 p3;

	private Vector3 _a;
	private Vector3 _b;
	private Vector3 _c;

	public Bezier(Vector3 v0, Vector3 v1, Vector3 v2, Vector3 v3)
	{
		p0 = v0;
		p1 = v1;
		p2 = v2;
		p3 = v3;
		_c = 3 * ((p0 + p1) - p0);
		_b = 3 * ((p3 + p2) - (p0 + p1)) - _c;
		_a = p3 - p0 - _c - _b;
	}

	public Vector3 GetPointAtTime(float t)
	{
		return _a * (t * t * t) + _b * (t * t) + _c * t + p0;
	}
}
