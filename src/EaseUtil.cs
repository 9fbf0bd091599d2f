using UnityEngine;

public static class EaseUtil
{
	/// <summary>Sine ease in and out: t is the time so far, b the start, c the change and d the duration.</summary>
	public static float SinEaseInout(float t, float b, float c, float d)
	{
		return -c / 2 * (Mathf.Cos(Mathf.PI * t / d) - 1) + b;
	}
}
