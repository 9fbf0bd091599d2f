using UnityEngine;

public static class GameConfig
{
	public const int FRAME_RATE = 60;
	public const int MAX_SKILL_POINTS = 500;
	/// <summary>The goal centre on the goal line, at the ground; the pitch runs toward -z from it.</summary>
	public static Vector3 doorPos = Vector3.zero;
	public static bool useDynamicShadow = false;
}
