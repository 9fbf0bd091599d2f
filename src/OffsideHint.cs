using UnityEngine;

/// <summary>A short offside message.</summary>
public class OffsideHint
{
	public static GameHint create()
	{
		throw new System.NotImplementedException();
	}
}
