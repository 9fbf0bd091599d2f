using System.Collections.Generic;
using UnityEngine;
using XmlParser;

/// <summary>
/// Commentary of a simulated match by event type (0 to 17), in the current language, from conf/league/match_&lt;lang&gt;:
/// each type has ai lines and, for events my player starts, player lines.
/// </summary>
public class MatchLangConfProxy
{
	private static MatchLangConfProxy _instance;

	public static MatchLangConfProxy instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new MatchLangConfProxy();
			}
			return _instance;
		}
	}

	private Dictionary<int, List<string>> _aiDic;
	private Dictionary<int, List<string>> _playerDic;

	public MatchLangConfProxy()
	{
		setSource();
	}

	/// <summary>Loads the commentary of LM's current language.</summary>
	public void setSource()
	{
		_aiDic = new Dictionary<int, List<string>>();
		_playerDic = new Dictionary<int, List<string>>();
		string content = Resources.Load<TextAsset>("conf/league/match_" + LM.currentLangName).text;
		XMLNode root = new XMLParser().Parse(content);
		for (int type = 0; type <= 17; type++)
		{
			_aiDic[type] = getTexts(root, "Match>0>type" + type + ">0>ai");
			_playerDic[type] = getTexts(root, "Match>0>type" + type + ">0>player");
		}
	}

	private List<string> getTexts(XMLNode root, string path)
	{
		List<string> res = new List<string>();
		XMLNodeList list = root.GetNodeList(path);
		if (list != null)
		{
			for (int i = 0; i < list.Count; i++)
			{
				res.Add((list[i] as XMLNode).GetValue("_text"));
			}
		}
		return res;
	}

	/// <summary>
	/// A line for the event type: a player line when my player started it and the type has one, otherwise an ai line;
	/// #0# is teamA's name, #1# teamB's and #p# the player's.
	/// </summary>
	public string getLang(int type, bool isPlayer, int teamA, int teamB, string playerName)
	{
		List<string> list = isPlayer && _playerDic[type].Count > 0 ? _playerDic[type] : _aiDic[type];
		if (list.Count == 0)
		{
			return string.Empty;
		}
		string str = list[Random.Range(0, list.Count)];
		str = str.Replace("#0#", TeamsConfigProxy.instance.getTeamVOByID(teamA).name);
		str = str.Replace("#1#", TeamsConfigProxy.instance.getTeamVOByID(teamB).name);
		str = str.Replace("#p#", playerName);
		return str;
	}
}
