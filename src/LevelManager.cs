/*
 * Loads fixed levels from the "leveldata" XML resource into a table keyed by level number and into
 * page groups, through a lazily created singleton whose constructor parses at once. getDataByLevel
 * sends league and academy modes to their own generators and uses XML data only in other modes.
 * reset empties the tables so the next lookup parses again. LevelData holds one level's layout and
 * derives its page (five levels each) plus two flags.
 */
using UnityEngine;
using System.Collections.Generic;
using XmlParser;
using System;
using System.Globalization;

public class LevelManager
{
	public LevelManager()
	{
		setSource();
	}

	private static LevelManager _instance;
	public static LevelManager instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new LevelManager();
			}
			return _instance;
		}
	}


	/// <summary>
	/// Nulls _dic so getDataByLevel and getDataByPage trigger a reparse. Until then, pageDic
	/// returns the new empty dictionary.
	/// </summary>
	public void reset()
	{
		maxLevels  = 0;
		_dic = null;
		_pageDic = new Dictionary<int, List<LevelData>>();
	}
	
	private Dictionary<int,LevelData> _dic;
	public int maxLevels = 0;

	private Dictionary<int,List<LevelData>> _pageDic = new Dictionary<int, List<LevelData>>();
	/// <summary>
	/// Rebuilds all tables from scratch. Every listed field must parse as a number, or int.Parse
	/// and float.Parse throw. Floats use the invariant culture, so "0.5" parses the same under any
	/// device locale.
	/// </summary>
	private void setSource()
	{
		maxLevels = 0;
		_dic = new Dictionary<int, LevelData>();
		_pageDic =new Dictionary<int, List<LevelData>>();
		string xmlStr = Resources.Load<TextAsset>("leveldata").text;

		XMLParser xp = new XMLParser();
		XMLNode node = xp.Parse(xmlStr);
		XMLNodeList levelNodeList = node.GetNodeList("LevelData>0>LevelDataNode");
		int count = levelNodeList.Count;
		for(int i = 0 ; i < count ; i ++ )
		{
			XMLNode n = levelNodeList[i] as XMLNode;
			LevelData vo = new LevelData();
			vo.level = int.Parse(n.GetValue("level>0>_text"));
			vo.haveKeeper = int.Parse(n.GetValue("haveKeeper>0>_text")) == 1 ? true : false;
			vo.ballPos = stringToVec3(n.GetValue("ballPos>0>_text"));
			vo.friendMoveForward = int.Parse(n.GetValue("friendMoveForward>0>_text")) == 1 ? true : false;
			vo.ballComeTime = float.Parse(n.GetValue("ballComeTime>0>_text"), CultureInfo.InvariantCulture);
			vo.isPenalty = int.Parse(n.GetValue("isPenalty>0>_text")) == 1 ? true : false;

			// Codes 0 to 4 map to FORWARD, LEFT_CORNOR, RIGHT_CORNOR, LEFT_SIDE and RIGHT_SIDE;
			// any other code leaves the LevelData default.
			int camtype = int.Parse(n.GetValue("camType>0>_text"));
			if(camtype == 1)
			{
				vo.camType = CamType.LEFT_CORNOR;
			}
			if(camtype ==  2)
			{
				vo.camType = CamType.RIGHT_CORNOR;
			}
			if(camtype == 3)
			{
				vo.camType = CamType.LEFT_SIDE;
			}
			if(camtype ==  4)
			{
				vo.camType = CamType.RIGHT_SIDE;
			}
			if(camtype == 0 )
			{
				vo.camType = CamType.FORWARD;
			}

			int forwardCamtype = int.Parse(n.GetValue("forwardCamType>0>_text"));
			if(forwardCamtype == 0)
			{
				vo.forwardCamType = ForwardCamType.MIDDLE;
			}
			if(forwardCamtype == 1)
			{
				vo.forwardCamType = ForwardCamType.LEFT;
			}
			if(forwardCamtype == 2)
			{
				vo.forwardCamType = ForwardCamType.RIGHT;
			}
			// Corner-camera levels never read wind, so it stays 0. windVel is not stored in the
			// XML; its direction is drawn at random on each load.
			if( vo.camType != CamType.LEFT_CORNOR &&  vo.camType != CamType.RIGHT_CORNOR)
			{
				vo.wind = float.Parse(n.GetValue("wind>0>_text"), CultureInfo.InvariantCulture);
				if(vo.wind > 0)
				{
					vo.windVel = new Vector3(UnityEngine.Random.Range(-1f,1f),0,UnityEngine.Random.Range(-1f,1f)).normalized * (0.2f + vo.wind*0.8f);
				}
			}

			vo.playerWallNum = int.Parse(n.GetValue("playerWallNum>0>_text"));
			vo.isCornor = int.Parse(n.GetValue("isCornor>0>_text")) == 1 ? true : false;


			vo.keeperDis = float.Parse(n.GetValue("keeperDis>0>_text"), CultureInfo.InvariantCulture);

			// The ground is random from 1 to 4 on each load, because integer Random.Range excludes
			// 5.
			vo.groundID = UnityEngine.Random.Range(1,5);

			vo.tuto = int.Parse(n.GetValue("tuto>0>_text"));

			// enemey and friend nodes are optional; each text holds "x|y|z".
			XMLNodeList ememyList = n.GetNodeList("enemey");
			if(ememyList != null)
			{
				for(int j = 0 ; j < ememyList.Count ; j++)
				{
					XMLNode en = ememyList[j] as XMLNode;
					vo.enemeys.Add(stringToVec3(en.GetValue("_text")));
				}
			}
			XMLNodeList friendList = n.GetNodeList("friend");
			if(friendList != null)
			{
				for(int k = 0 ; k < friendList.Count ; k++)
				{
					XMLNode fn  = friendList[k] as XMLNode;
					vo.friends.Add(stringToVec3(fn.GetValue("_text")));
				}
			}

			// page is derived from level, so this call must come after level is parsed.
			setPageData(vo);

			// A repeated level number overwrites the table entry but still counts toward maxLevels
			// and is added to its page list again.
			_dic[vo.level] = vo;
			maxLevels ++;
		}
	}

	private void setPageData(LevelData vo)
	{
		if(!_pageDic.ContainsKey(vo.page))
		{
			_pageDic[vo.page] = new List<LevelData>();
		}
		_pageDic[vo.page].Add(vo);
	}

	public LevelData getDataByLevel(int level)
	{
		if(GameSession.mode == GameMode.LEAGUE)
		{
			return LeagueLevelManager.getLevelData();
		}
		else if(GameSession.mode == GameMode.ACADEMY)
		{
			return AcademyLevelManager.getLevelData(level);
		}
		if(_dic == null)
		{
			setSource();
		}
		if(_dic.ContainsKey(level))
		{
			return _dic[level];
		}
		return null;
	}

	public List<LevelData> getDataByPage(int page)
	{
		if(_dic == null)
		{
			setSource();
		}
		if(_pageDic.ContainsKey(page))
		{
			return _pageDic[page];
		}
		return new List<LevelData>();
	}

	/// <summary>
	/// Returns true when level+1 is missing or on another page: level 10 is on page 2 and 11 on
	/// page 3, so it returns true. The given level itself must resolve.
	/// </summary>
	public bool isLastLevelInPage(int level)
	{
		int page = instance.getDataByLevel(level).page;
		
		LevelData next = instance.getDataByLevel(level + 1);
		if(next == null || next.page != page)
		{
			return true;
		}
		return false;
	}
	
	public Dictionary<int,List<LevelData>> pageDic{get{return _pageDic;}}

	/// <summary>
	/// "0.1|0|0.5" becomes (0.1, 0, 0.5); fewer than three parts throws.
	/// </summary>
	private Vector3 stringToVec3(string str)
	{
		Vector3 p = new Vector3();
		string[] ps = str.Split(new char[]{'|'});
		p.x = float.Parse(ps[0], CultureInfo.InvariantCulture);
		p.y = float.Parse(ps[1], CultureInfo.InvariantCulture);
		p.z = float.Parse(ps[2], CultureInfo.InvariantCulture);
		return p;
	}
}


[System.Serializable]
public class LevelData
{
	public int page
	{
		// CeilToInt(level/5): levels 1 to 5 give page 1, level 6 gives 2, and level 0 gives 0.
		get{return Mathf.CeilToInt(level/5.0f);}
	}
	public int level;
	public bool haveKeeper;
	public bool isPenalty;
	public bool isCornor;
	public int playerWallNum;
	public bool friendMoveForward;
	public CamType camType;
	public ForwardCamType forwardCamType;

	[Range(0,1f)]
	public float wind;
	[Range(0,1.5f)]
	public float ballComeTime;

	public int tuto;

	public bool bullEye;

	public bool showBezier;

	[HideInInspector]
	public int playersNum;
	[HideInInspector]
	public int teamMateNum;
	[HideInInspector]
	public Vector3 windVel = Vector3.zero;

	public bool isFreeKick;

	public Vector3 ballPos;
	[Range(2.5f,12f)]
	public  float keeperDis = 3;
	[HideInInspector]
	public int groundID = 1;

	public List<Vector3> enemeys = new List<Vector3>();
	public List<Vector3> friends = new List<Vector3>();


	public bool isCornorCam
	{
		get
		{
			return camType == CamType.LEFT_CORNOR || camType == CamType.RIGHT_CORNOR;
		}
	}


	/// <summary>
	/// True only when the ball does not come in (ballComeTime 0), at least one enemy exists, there
	/// is no wall and it is not a penalty.
	/// </summary>
	public bool needDribble
	{
		get
		{
			if(ballComeTime != 0)
			{
				return false;
			}
			if(enemeys.Count == 0 || playerWallNum > 0)
			{
				return false;
			}
			if(isPenalty)
			{
				return false;
			}
			return true;
		}
	}
}
