/*
 * Chooses one localised news line to show after a league round, based on the player's round
 * records and league statistics. getEnableNews derives streaks from the end of vo.records and
 * collects every news id whose rule matches. It then removes the id shown last time and picks at
 * random, preferring high-priority ids. getStrByID loads the news XML for the current language
 * once, caches it in _root until reset is called, and fills the placeholders in the chosen text.
 * The class is a lazily created singleton, so _lastID persists between calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewsLangConfig {

	private static NewsLangConfig _instance;
	public static NewsLangConfig instance {
		get {
			if (_instance == null) {
				_instance = new NewsLangConfig();
			}
			return _instance;
		}
	}
	/// <summary>
	/// Id returned by the previous call, excluded from the next pick; -1 means nothing is excluded.
	/// </summary>
	private int _lastID = -1;
	/// <summary>
	/// Returns null when no rule matches, and the string from getStrByID otherwise, which can also
	/// be null. record is the latest round and gap is its goal difference, both left null and 0
	/// when there are no rounds.
	/// </summary>
	public string getEnableNews (LeagueStatusVO vo) {
		RoundRecords record = null;
		int gRounds = getGoalRounds(vo);
		int wRounds = getWinRounds(vo);
		int ugRounds = getUnGoalRounds(vo);
		int uwRounds = getUnWinRounds(vo);
		int drawRounds = getDrawRounds(vo);
		int order = StatisticsUtil.teamOrder;
		bool isTop = StatisticsUtil.isTopScorer;
		bool isTopInTeam = StatisticsUtil.isTopScorerInTeam;
		int assistOrder = StatisticsUtil.assistOrder;
		int gap = 0;
		if (vo.records.Count > 0) {
			record = vo.records[vo.records.Count - 1];
			gap = record.myTeamGoals - record.opponentGoals;
		}
		List<NewsWithPriority> candidates = new List<NewsWithPriority>();
		// With no records every streak and gap is 0, so id 1 is the only id that can match.
		if (vo.records.Count == 0) {
			candidates.Add(new NewsWithPriority(1, true));
		}
		if (record != null && vo.records.Count == 1 && record.points == 3 && record.playerGoals > 0) {
			candidates.Add(new NewsWithPriority(2, true));
		}
		// Ids 3, 20 and 26 share this exact condition, so a win with a player goal adds all three.
		if (record != null && record.points == 3 && record.playerGoals > 0) {
			candidates.Add(new NewsWithPriority(3));
		}
		if (record != null && record.playerGoals > 3) { 
			candidates.Add(new NewsWithPriority(4));
		}
	 	if (record != null && record.playerGoals == 3) { 
			candidates.Add(new NewsWithPriority(5));
		}
		// Ids 6, 7 and 8 match only at exactly 3, 5 or 8 consecutive scoring rounds; id 22 covers
		// streaks longer than 8.
		if (gRounds == 3) {
			candidates.Add(new NewsWithPriority(6));
		} 
		if (gRounds == 5) {
			candidates.Add(new NewsWithPriority(7));
		}
		if (gRounds == 8) {
			candidates.Add(new NewsWithPriority(8));
		}
		if (record != null && gRounds >= 2 && record.playerGoals > 0 && vo.records.Count >= 5 && vo.playerGoals >= 5) {
			candidates.Add(new NewsWithPriority(9));
		}
		// For example, at round 6 the player needs at least 9 season goals.
		if (record != null && gRounds >= 2 && vo.round >= 6 && vo.playerGoals >= vo.round * 1.5f) {
			candidates.Add(new NewsWithPriority(10));
		}
		if (record != null && gRounds >= 2 && vo.round >= 10 && vo.playerGoals >= vo.round) {
			candidates.Add(new NewsWithPriority(11));
		}
		if (record != null && record.points == 3 && record.playerGoals >= 4) {
			candidates.Add(new NewsWithPriority(12));
		}
		if (record != null && order <= 1 && record.playerGoals > 0 && vo.round >= 8) {
			candidates.Add(new NewsWithPriority(13));
		}
		if (record != null && wRounds >= 3 && record.playerGoals > 0 && vo.round >= 8) {
			candidates.Add(new NewsWithPriority(14));
		}
		if (record != null && gap >= 3 && record.playerGoals > 0 && vo.round >= 4) {
			candidates.Add(new NewsWithPriority(15));
		}
		if (record != null && wRounds == 2 && record.playerGoals > 0) {
			candidates.Add(new NewsWithPriority(16));
		}
		if (record != null && wRounds == 3 && record.playerGoals > 0) {
			candidates.Add(new NewsWithPriority(17));
		}
		if (record != null && wRounds == 4 && record.playerGoals > 0) {
			candidates.Add(new NewsWithPriority(18));
		}
		// Needs six or more records; the two rounds before the latest must both have no player
		// goals.
		if (record != null && record.playerGoals > 0 && vo.records.Count >= 6 && 
			vo.records[vo.records.Count - 2].playerGoals + vo.records[vo.records.Count - 3].playerGoals == 0) {
			candidates.Add(new NewsWithPriority(19));
		}
		if (record != null && record.points == 3 && record.playerGoals > 0) {
			candidates.Add(new NewsWithPriority(20));
		}
		if (wRounds > 5) {
			candidates.Add(new NewsWithPriority(21));
		}
		if (gRounds > 8) {
			candidates.Add(new NewsWithPriority(22));
		}
		if (record != null && vo.records.Count >= 8 && record.playerGoals > 0 && isTop ) {
			candidates.Add(new NewsWithPriority(23));
		}
		if (record != null && vo.records.Count >= 8 && record.playerGoals == 0 && isTop ) {
			candidates.Add(new NewsWithPriority(24));
		}
		// Two previous rounds with 0 points each, that is two losses, followed by a win.
		if (record != null && vo.records.Count >= 4 && record.points == 3 &&  vo.records[vo.records.Count - 2].points + vo.records[vo.records.Count - 3].points == 0) {
			candidates.Add(new NewsWithPriority(25));
		}
		if (record != null && record.playerGoals > 0 && record.points == 3) {
			candidates.Add(new NewsWithPriority(26));
		}
		if (record != null && vo.records.Count >= 5 && record.playerGoals > 0 && !isTop && isTopInTeam) {
			candidates.Add(new NewsWithPriority(27));
		}
		if (record != null && vo.records.Count >= 9 && record.playerGoals > 0 && isTopInTeam) {
			candidates.Add(new NewsWithPriority(28));
		}
		if (record != null && record.playerGoals > 0 && record.assist > 0 && record.points == 3) {
			candidates.Add(new NewsWithPriority(29));
		}
		if (record != null && vo.records.Count == 1 && record.points == 3 && record.playerGoals == 0) {
			candidates.Add(new NewsWithPriority(100, true));
		}
		if (record != null && vo.records.Count == 1 && record.points != 3 && record.playerGoals > 0) {
			candidates.Add(new NewsWithPriority(101, true));
		}
		if (record != null && record.points != 3 && record.playerGoals > 0) {
			candidates.Add(new NewsWithPriority(102));
		}
		if (record != null && record.points != 3 && record.playerGoals == 0 && vo.records.Count >= 2) {
			candidates.Add(new NewsWithPriority(103));
		}
		if (record != null && drawRounds == 2 && vo.round >= 3 && record.assist == 0 && record.points != 3) {
			candidates.Add(new NewsWithPriority(104));
		} 
		if (record != null && drawRounds == 3 && record.assist == 0 && record.points != 3) {
			candidates.Add(new NewsWithPriority(105));
		} 
		if (record != null && drawRounds == 4 && record.assist == 0 && record.points != 3) {
			candidates.Add(new NewsWithPriority(106));
		} 
		// order != 1 leaves out the team currently in first place.
		if (uwRounds == 2 && order != 1) {
			candidates.Add(new NewsWithPriority(107));
		} 
		if (uwRounds == 3 && order != 1) {
			candidates.Add(new NewsWithPriority(108));
		} 
		if (uwRounds == 4 && order != 1) {
			candidates.Add(new NewsWithPriority(109));
		} 
		if (record != null && record.points == 1) {
			candidates.Add(new NewsWithPriority(110));
		}
		// A loss by three goals or more; this also matches before any round, if gap were set, but
		// gap stays 0 then.
		if (gap <= -3) {
			candidates.Add(new NewsWithPriority(111));
		}
		if (record != null && record.points == 3 && record.playerGoals == 0 && ugRounds <= 1) {
			candidates.Add(new NewsWithPriority(112));
		} 
		if (record != null && vo.records.Count >= 8 && record.points == 0 && order > 3) {
			candidates.Add(new NewsWithPriority(113));
		} 
		if (uwRounds >= 5 && order > 3) {
			candidates.Add(new NewsWithPriority(114));
		} 
		if (ugRounds >= 6) {
			candidates.Add(new NewsWithPriority(115));
		} 
		if (drawRounds >= 2) {
			candidates.Add(new NewsWithPriority(116));
		} 
		if (record != null && vo.records.Count == 1 && record.points == 0 && record.playerGoals == 0 && record.assist <= 1) {
			candidates.Add(new NewsWithPriority(117));
		}
		if (record != null && record.points == 1 && record.myTeamGoals == 0 && vo.records.Count >= 2 && gap >= -2) {
			candidates.Add(new NewsWithPriority(118));
		}
		if (record != null && vo.records.Count >= 8 && record.points == 0 && StatisticsUtil.isInDegrade(vo.myTeam)) {
			candidates.Add(new NewsWithPriority(119));
		} 
		if (record != null && vo.difficulty < 5 && vo.records.Count >= 10 && record.points != 3 && order > 3) {
			candidates.Add(new NewsWithPriority(120));
		} 
		if (record != null && vo.records.Count >= 3 && record.points != 3 && !vo.isSkillFull && !GameSession.finishTrain && record.playerGoals == 0) {
			candidates.Add(new NewsWithPriority(121));
		} 
		if (record != null && vo.records.Count > 1 && record.points == 3 && record.playerGoals == 0 && record.assist > 0) {
			candidates.Add(new NewsWithPriority(122));
		}
		if (record != null && vo.records.Count > 1 && record.points != 3 && record.playerGoals == 0 && record.assist > 0) {
			candidates.Add(new NewsWithPriority(123));
		}
		if (record != null && vo.records.Count >= 8 && record.playerGoals == 0 && record.assist > 0 && assistOrder > 0 && assistOrder <= 3) {
			candidates.Add(new NewsWithPriority(124));
		}
		if (record != null && record.points != 0 && record.playerGoals < 3 && record.assist >= 3) {
			candidates.Add(new NewsWithPriority(125));
		}
		// Dropping the last id keeps the same story from repeating twice in a row; if that empties
		// the list, the exclusion resets.
		candidates = candidates.FindAll(p => { //去掉上一条播放过的新闻
			return p.id != _lastID;
		});
		if (candidates.Count == 0) {
			_lastID = -1;
			return null;
		}
		List<NewsWithPriority> highPriorityList = candidates.FindAll(p => {
			return p.highPriority == true;
		});
		// High-priority ids win outright; the whole list is used only when none of them matched.
		if (highPriorityList.Count == 0) {
			highPriorityList = candidates;
		} 
		// The int Random.Range excludes its upper bound, so each candidate has an equal chance.
		// _lastID is stored before the text lookup, so an id missing from the XML still counts as
		// shown.
		NewsWithPriority newsVO = highPriorityList[Random.Range(0, highPriorityList.Count)];
		_lastID = newsVO.id;
		return getStrByID(newsVO.id, vo);
	}
	private XmlParser.XMLNode _root;
	public void reset () {
		_root = null;
	}
	/// <summary>
	/// Builds the text for an id from node lang&lt;id&gt; under News. The order variable here is
	/// the assist ranking for #ao#, while #o# uses the team ranking.
	/// </summary>
	private string getStrByID (int id, LeagueStatusVO vo) {
		int gRounds = getGoalRounds(vo);
		int wRounds = getWinRounds(vo);
		int ugRounds = getUnGoalRounds(vo);
		int uwRounds = getUnWinRounds(vo);
		int drawRounds = getDrawRounds(vo);
		int order = StatisticsUtil.assistOrder;
		// Loaded once per language choice; call reset after a language change to reload.
		if (_root == null) {
			string lang = "news_"  + LM.currentLangName;
			string content = Resources.Load<TextAsset>("conf/league/" + lang).text;
			XmlParser.XMLParser parser = new XmlParser.XMLParser();
        	_root = parser.Parse (content);
		}
		string oriStr = string.Empty;
        XmlParser.XMLNode node = _root.GetNode("News>0>lang" + id + ">0");
        if (node != null) {
          	oriStr = node.GetValue("_text");
        } else {
        	return null;
        }
        string myTeam = TeamsConfigProxy.instance.getTeamVOByID(vo.myTeam).name;
        string enemeyTeam = string.Empty;
        // Placeholders from the latest round are filled only when a round exists; otherwise they
        // stay in the text and #1# becomes empty.
        if (vo.records.Count > 0) {
	        RoundRecords record = vo.records[vo.records.Count - 1];
	        enemeyTeam = TeamsConfigProxy.instance.getTeamVOByID(record.opponentTeam).name;
	        oriStr = oriStr.Replace("#g#", record.playerGoals.ToString());
	        oriStr = oriStr.Replace("#ag#", vo.playerGoals.ToString());
	        oriStr = oriStr.Replace("#tg0#", record.myTeamGoals.ToString());
	        oriStr = oriStr.Replace("#tg1#", record.opponentGoals.ToString());
	        oriStr = oriStr.Replace("#a#", record.assist.ToString());
	        oriStr = oriStr.Replace("#ao#", order.ToString());
	    }
        oriStr = oriStr.Replace("#0#", myTeam);
        oriStr = oriStr.Replace("#1#", enemeyTeam);
        oriStr = oriStr.Replace("#p#", vo.myPlayerName);
        oriStr = oriStr.Replace("#age#", vo.age.ToString());
        // #r# shows round minus one, so round 5 shows 4.
        oriStr = oriStr.Replace("#r#", (vo.round - 1).ToString());
        oriStr = oriStr.Replace("#cw#", wRounds.ToString());
        oriStr = oriStr.Replace("#cg#", gRounds.ToString());
        oriStr = oriStr.Replace("#ucw#", uwRounds.ToString());
        oriStr = oriStr.Replace("#ucg#", ugRounds.ToString());
        oriStr = oriStr.Replace("#cd#", drawRounds.ToString());
        oriStr = oriStr.Replace("#o#", StatisticsUtil.teamOrder.ToString());
		return oriStr;
		
	}
	 
	/// <summary>
	/// Each streak helper counts back from the latest record until its test fails. For example,
	/// points 3,1,3,3 (oldest first) give a win streak of 2, a no-win streak of 0 and a draw streak
	/// of 0.
	/// </summary>
	private int getWinRounds (LeagueStatusVO vo) {
		int count = 0;
		for (int i = vo.records.Count - 1; i >= 0; i--) {
			if (vo.records[i].points == 3) {
				count ++;
			} else {
				break;
			}
		}
		return count;
	}
	 
	private int getGoalRounds (LeagueStatusVO vo) {
		int count = 0;
		for (int i = vo.records.Count - 1; i >= 0; i--) {
			if (vo.records[i].playerGoals > 0) {
				count ++;
			} else {
				break;
			}
		}
		return count;
	}
	private int getUnGoalRounds (LeagueStatusVO vo) {
		int count = 0;
		for (int i = vo.records.Count - 1; i >= 0; i--) {
			if (vo.records[i].playerGoals == 0) {
				count ++;
			} else {
				break;
			}
		}
		return count;
	}
	private int getUnWinRounds (LeagueStatusVO vo) {
		int count = 0;
		for (int i = vo.records.Count - 1; i >= 0; i--) {
			if (vo.records[i].points != 3) {
				count ++;
			} else {
				break;
			}
		}
		return count;
	}
	/// <summary>
	/// Only rounds with exactly 1 point count as draws.
	/// </summary>
	private int getDrawRounds (LeagueStatusVO vo) {
		int count = 0;
		for (int i = vo.records.Count - 1; i >= 0; i--) {
			if (vo.records[i].points == 1) {
				count ++;
			} else {
				break;
			}
		}
		return count;
	}
}
 
/// <summary>
/// A candidate news id; highPriority ids take precedence in the pick.
/// </summary>
public class NewsWithPriority {
	public int id;
	public bool highPriority;
	public NewsWithPriority (int id, bool highPriority = false) {
		this.id = id;
		this.highPriority = highPriority;
	}

}
