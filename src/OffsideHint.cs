using UnityEngine;

/// <summary>A short offside message.</summary>
public class OffsideHint
{
	public static GameHint create()
	{
		return GameHint.create(LM.getText("offside"), Color.red);
	}
}
