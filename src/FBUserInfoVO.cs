/*
 * Holds a player's id and name. The constructor takes id before name.
 */
using UnityEngine;

public class FBUserInfoVO 
{
	public string name;
	public string id;
	
	public FBUserInfoVO(string id, string name)
	{
		this.name = name;
		this.id = id;
	}
}
