/*
 * Data for one leaderboard entry, shared by the score loaders and the row renderer. The icon
 * property builds the avatar address from id.
 */
using UnityEngine;

public class FBScoreVO 
{
	public bool isFBAccount = true;
	public string id;
	public string name = string.Empty;
	public string date = string.Empty;
	public int score;
	public int offset;
	
	/// <summary>
	/// Displayed place in the list. FBScoreRender shows a medal for places up to 3.
	/// </summary>
	public int order;
	public int rank;
	
	/// <summary>
	/// For Facebook accounts this returns the Graph picture endpoint for id at 128x128. For other
	/// accounts id is used as a PNG file name on a fixed image host.
	/// </summary>
	public string icon
	{
		get
		{
			if(isFBAccount)
				return "https://graph.facebook.com/" + id + "/picture?width=128&height=128";
			else
			{
				var res = id;
				res = "http://i.imgur.com/" + res + ".png";
				return res;
			}
		}
	}
}
