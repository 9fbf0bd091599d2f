/*
 * Lookup tables that turn a difficulty level from 1 to 5 into tuning numbers for attack, midfield,
 * defence, keeper reaction and movement, long shots and opponent goal caps. Any other level gets a
 * fallback value. getTeamPowerCompareRatio instead compares two teams' summed ratings taken from
 * TeamsConfigProxy.
 */
using UnityEngine;

class DifficultyUtil
{
	/// <summary>
	/// Rises with difficulty from 0.55 to 2; a level outside 1 to 5 gives the neutral 1.
	/// </summary>
	public static float getAttackRatio (int d)
	{
		if (d == 1) {
			return 0.55f;
		}
		if (d == 2) {
			return 0.8f;
		}
		if (d == 3) {
			return 1.25f;
		}
		if (d == 4) {
			return 1.5f;
		}
		if (d == 5) {
			return 2f;
		}
		return 1f;
	}


	public static float getMiddleRatio (int d)
	{
		if (d == 1) {
			return 0.7f;
		}
		if (d == 2) {
			return 0.9f;
		}
		if (d == 3) {
			return 1f;
		}
		if (d == 4) {
			return 1f;
		}
		if (d == 5) {
			return 1.1f;
		}
		return 1f;
	}

	public static float getDefenceRatio(int d){
		if (d == 1) {
			return 0.8f;
		}
		if (d == 2) {
			return 1f;
		}
		if (d == 3) {
			return 1.5f;
		}
		if (d == 4) {
			return 1.7f;
		}
		if (d == 5) {
			return 2f;
		}
		return 1f;
	}

	/// <summary>
	/// Falls as difficulty rises, from 1.25 at level 1 down to 0.25 at level 5.
	/// </summary>
	public static float getKeeperReactRatio(int d){
		if (d == 1) {
			return 1.25f;
		}
		if (d == 2) {
			return 1f;
		}
		if (d == 3) {
			return 0.8f;
		}
		if (d == 4) {
			return 0.5f;
		}
		if (d == 5) {
			return 0.25f;
		}
		return 1f;
	}

	/// <summary>
	/// Levels outside 1 to 5 fall back to 15, the same distance as level 1.
	/// </summary>
	public static float getKeeperReactDis(int d){
		if (d == 1) {
			return 15f;
		}
		if (d == 2) {
			return 16;
		}
		if (d == 3) {
			return 16;
		}
		if (d == 4) {
			return 18;
		}
		if (d == 5) {
			return 20;
		}
		return 15;
	}

	/// <summary>
	/// Levels outside 1 to 5 return 1, matching level 5 rather than level 1.
	/// </summary>
	public static float getKeeperMoveSpdRatio(int d){
		if (d == 1) {
			return 0f;
		}
		if (d == 2) {
			return 0.2f;
		}
		if (d == 3) {
			return 0.4f;
		}
		if (d == 4) {
			return 0.7f;
		}
		if (d == 5) {
			return 1f;
		}
		return 1f;
	}

	//最大远射次数
//		难度1：最大远射次数 1
//		难度2：最大远射次数 1
//		难度3：最大远射次数 1
//		难度4：最大远射次数 2
//		难度5：最大远射次数 2
	public static  int getMaxFarShotNum(int d){
		if (d == 1) {
			return 1;
		}
		if (d == 2) {
			return 1;
		}
		if (d == 3) {
			return 1;
		}
		if (d == 4) {
			return 2;
		}
		if (d == 5) {
			return 2;
		}
		return 1;
	}

	/// <summary>
	/// Gets the enemey max goals.
	/// </summary>
	/// <returns>The enemey max goals.</returns>
	/// <param name="d">D.</param>
	public static int getEnemeyMaxGoals(int d){
		if (d == 1) {
			return 2;
		}
		if (d == 2) {
			return 2;
		}
		if (d == 3) {
			return 2;
		}
		if (d == 4) {
			return 3;
		}
		if (d == 5) {
			return 3;
		}
		return 2;
	}

	/// <summary>
	/// Divides my team's defence plus middle plus attack by the opponent's sum, e.g. 240 over 200
	/// gives 1.2; an opponent whose ratings sum to zero gives an infinite or NaN float.
	/// </summary>
	public static float getTeamPowerCompareRatio(int myTeam,int enemeyTeam){
		TeamVO myTeamVO = TeamsConfigProxy.instance.getTeamVOByID (myTeam);
		TeamVO enemeyTeamVO = TeamsConfigProxy.instance.getTeamVOByID (enemeyTeam);
		float my = myTeamVO.defence + myTeamVO.middle + myTeamVO.attack;
		float enemey = enemeyTeamVO.defence + enemeyTeamVO.middle + enemeyTeamVO.attack;
		return my / enemey;
	}

}
