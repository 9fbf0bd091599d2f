/*
 * Builds the league fixture list from an XML resource the first time it is needed and maps
 * fixtures to real team ids. initEncounterConf reads each R node as one round of ten pairings of
 * team positions, keyed from 1. It then adds the return rounds by mirroring the first-leg rounds
 * with sides swapped. getEncounterList turns a round's positions into ids through the current
 * league's team list, and the other two lookups search that list for one team.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
public class EncounterUtil {

	private static Dictionary<int,List<EncounterConfVO>> _dic;

	public static void initEncounterConf(){
		if (_dic == null) {
			// Twenty teams give 19 first-leg rounds of ten matches each.
			int teamNum = 20;
			_dic = new Dictionary<int, List<EncounterConfVO>> ();
			string data = Resources.Load<TextAsset> ("conf/league/encounters").text;
			XmlParser.XMLParser parser = new XmlParser.XMLParser ();
			XmlParser.XMLNode root = parser.Parse (data);
			XmlParser.XMLNodeList roundNodes = root.GetNodeList ("Rounds>0>R");
			for (int i =0, len = roundNodes.Count; i < len; i++) {
				XmlParser.XMLNode node = roundNodes [i] as XmlParser.XMLNode;
				List<EncounterConfVO> res = new List<EncounterConfVO> ();
				for (int j = 1; j <= 10; j++) {
					string text = node.GetValue ("t" + j + ">0>_text");
					string[] teamIndexes = text.Split ('#');
					EncounterConfVO vo = new EncounterConfVO ();
					vo.team1Index = int.Parse (teamIndexes [0]);
					vo.team2Index = int.Parse (teamIndexes [1]);
					res.Add (vo);
				}
				_dic [i + 1] = res;
			}
			// Rounds 20 to 38 copy rounds 1 to 19 with the sides swapped; for example, round 20
			// mirrors round 1 (20 - 19). This needs at least 19 rounds in the XML.
			for (int j = teamNum; j <= (teamNum -1) * 2; j++) {
				int referI = j - (teamNum -1);
				List<EncounterConfVO> firstLegRound = _dic [referI];
				_dic [j] = new List<EncounterConfVO> ();
				firstLegRound.ForEach ((p) => {
					EncounterConfVO vo = new EncounterConfVO();
					vo.team1Index = p.team2Index;
					vo.team2Index = p.team1Index;
					_dic [j].Add (vo);
				});
			}
		}

	}

	/// <summary>
	/// 得到某一轮的比赛
	/// </summary>
	/// <returns>The encounter list.</returns>
	public static List<EncounterVO> getEncounterList(int round){
		initEncounterConf ();
		LeagueStatusVO data = CookieForLeague.currentLeagueData;
		// A missing round is only logged, and the indexer below then throws KeyNotFoundException.
		if (!_dic.ContainsKey (round)) {
			Debug.LogError ("cant find " + round + " in encounterUtil" );
		}
		var cfg = _dic [round];
		List<EncounterVO> res =new List<EncounterVO>();
		List<int> currentTeams = data.getCurrentTeams ();

		cfg.ForEach (( p )  => {
			EncounterVO vo = new EncounterVO();
			// Configured positions are 1-based, so position 1 maps to currentTeams[0].
			vo.team1 = currentTeams[p.team1Index-1];
			vo.team2 = currentTeams[p.team2Index-1];
			res.Add(vo);
		});
		return res;

	}

	public static int getOpponentTeam(int team,int round){
		EncounterVO vo = getEncounterVO (team, round);
		if (vo == null) {
			// Returns 0 when the round is empty or the team has no fixture in it.
			return 0;
		}
		return team == vo.team1 ? vo.team2 : vo.team1;
	}

	public static EncounterVO getEncounterVO(int team,int round){
		List<EncounterVO> encounters = getEncounterList (round);
		if (encounters.Count <= 0) {
			return null;
		}
		EncounterVO vo = encounters.Find ((p) => {
			return p.team1 == team || p.team2 == team;
		});
		return vo;
	}

}
public class EncounterVO {
	public int team1;
	public int team2;
}
public class EncounterConfVO{
	
	public int team1Index;
	public int team2Index;
	
}
