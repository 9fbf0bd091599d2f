/*
 * Holds replay metadata. ReplaySimpleData reads its fields back out of a file name built by
 * CookieForReplay.getName. CompleteReplayData pairs that name with the full ReplayData for XML
 * serialization.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class ReplaySimpleData
{
    public uint sec;
    public string name;
    public int time;
    public int team1;
    public int team2;

    public int ver;

    public ReplaySimpleData(string name)
    {
        this.name = name;

        string rName = name.Replace(CookieForReplay.EXTENSION_STR, String.Empty);

        // "R_1_5000_90_3_7" splits into R, 1, 5000, 90, 3 and 7, and index 0 is skipped.
        string[] strs = rName.Split('_');

        ver = int.Parse(strs[1]);
        sec = uint.Parse(strs[2]);
        time = int.Parse(strs[3]);
        team1 = int.Parse(strs[4]);
        team2 = int.Parse(strs[5]);		
	}

	public string date
	{
		get
		{
			DateTime dDate = DateTime.Parse("2015-1-1");

			dDate = dDate.AddSeconds(sec);

			return dDate.ToString("yyyy/MM/dd HH:mm:ss");
		}
	}

	/// <summary>
	/// A replay is playable only when its version equals the current REPLAY_VER.
	/// </summary>
	public bool avialiable
	{
		get
		{
			return ver == CookieForReplay.REPLAY_VER;
		}
	}
}

[Serializable]
public class CompleteReplayData
{
	public string name;
	public ReplayData data;

	public ReplaySimpleData simpleData
	{
		get
		{
			return new ReplaySimpleData(name);
		}
	}
}
