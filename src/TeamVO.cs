/*
 * Loads the team table once from an XML resource into a lazily created shared proxy keyed by team
 * id, and defines TeamVO, the per-team record with ratings, roster names and derived name, icon
 * path and strength. The constructor reads every Team node, splitting the attacker and midfielder
 * lists on '|'. Lookups go through getTeamVOByID, which returns null for unknown ids.
 */
using UnityEngine;
using UnityEngine.UI;
using XmlParser;
using System.Collections.Generic;

public class TeamsConfigProxy{
	
	
	private static TeamsConfigProxy _instance ;

	private Dictionary <int,TeamVO> _dic = new Dictionary<int, TeamVO>();

	public int teamNum;

	public static TeamsConfigProxy instance{
		get{
			if(_instance == null){
				_instance = new TeamsConfigProxy();
			}
			return _instance;
		}
	}
	
	public Dictionary <int,TeamVO> dic {
		get{
			return _dic;
		}
	}

	/// <summary>
	/// A later node with an id already used replaces the earlier entry while teamNum still counts
	/// every node, so teamNum can exceed the dictionary size. int.Parse and float.Parse throw on
	/// malformed text.
	/// </summary>
	public TeamsConfigProxy(){
		_dic = new Dictionary<int, TeamVO>();

		string xml = Resources.Load<TextAsset>("conf/league/teams").text;
		
		XMLParser parser = new XMLParser();
		XMLNode node = parser.Parse(xml);

		XMLNodeList teams = node.GetNodeList("Teams>0>Team");
		int len =teams.Count;
		
		for(int i = 0 ;i < len ;i++){
			
			XMLNode teamNode = teams[i] as XMLNode;
			
			TeamVO vo = new TeamVO();
			vo.id = int.Parse(teamNode.GetValue("id>0>_text"));
			vo.markName = teamNode.GetValue("mark>0>_text");
			vo.nick = teamNode.GetValue("nick>0>_text");
			vo.attack = float.Parse(teamNode.GetValue("attack>0>_text"));
			vo.defence = float.Parse(teamNode.GetValue("defence>0>_text"));
			vo.middle = float.Parse(teamNode.GetValue("middle>0>_text"));
			vo.kit = int.Parse(teamNode.GetValue("kit>0>_text"));
			// Only the value 1 sets a flag; any other number gives false.
			vo.isSpecialTeam = int.Parse(teamNode.GetValue("special>0>_text"))==1?true:false;
			vo.canJoin = int.Parse(teamNode.GetValue("canJoin>0>_text"))==1?true:false;
			
			string playersAttackStr = teamNode.GetValue("playersAttack>0>_text");
			string[] playersAttack = playersAttackStr.Split(new char[]{'|'});
			foreach(string playerName in playersAttack){
				vo.attackPlayers.Add(playerName);
			}
			
			string playersMiddleStr = teamNode.GetValue("playersMiddle>0>_text");
			string[] playersMiddle = playersMiddleStr.Split(new char[]{'|'});
			foreach(string playerName in playersMiddle){
				vo.middlePlayers.Add(playerName);
			}			

			_dic[vo.id] = vo;
			this.teamNum++;
		}
	}

	public List<TeamVO> getTeamList(){
		List<TeamVO>arr = new List<TeamVO>();
		foreach(var item in instance.dic.Values){
			arr.Add(item);
		}
		return arr;
	}

	public TeamVO getTeamVOByID(int id){
		if(_dic.ContainsKey(id)){
			return _dic[id];
		}
		return null;
	}
	
	/// <summary>
	/// Fixed season length used for schedules and season-wide checks.
	/// </summary>
	public int totalRounds{
		get{
			return 38;
		}
	}

}

public class TeamVO
{
	public int id;
	public string nick;
	public float attack;
	public float defence;
	public float middle;
	public int kit;
	public bool isSpecialTeam;
	public List<string>attackPlayers = new List<string>();
	public List<string>middlePlayers = new List<string>() ;
	public string markName = string.Empty;
	public bool canJoin = true;

	/// <summary>
	/// Display name is the localized text for key "team" plus id; icon is a Resources path under
	/// teammarks.
	/// </summary>
	public string name{get{return LM.getText("team"+id);}}

	public string icon{get{return "teammarks/"+markName;}}

	public float strength{get{return attack+middle+defence;}}
}
