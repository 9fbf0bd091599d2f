using UnityEngine;

/// <summary>Analytics: each event is written to the log.</summary>
public static class GAManager
{
	public static void LogEvent(string category, string action, string label = "", long value = 0)
	{
		Debug.Log("GA event: " + category + "/" + action + "/" + label + "/" + value);
	}
}
