/*
 * Static league state: a buff value and a flag for showing the training view.
 */
using UnityEngine;

public class LeagueSession 
{
	public static int confrenceBuff;
	public static bool showTrainView = false;

}
