/*
 * Wraps the App42 scoreboard service for one leaderboard behind a lazily created singleton whose
 * constructor initializes the SDK. Each request stores the caller's action in its own
 * UnityCallBack and passes that to the service. On reply the callback turns the returned Game's
 * scores into FBScoreVO entries and invokes the action. Users are keyed as id, separator, name so
 * the parser can recover both parts.
 */
using UnityEngine;

using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.game;
using System.Collections.Generic;
using System;

public class App42Manager {

	public static App42Manager instance {
		get{
			if(_instance==null){
				_instance = new App42Manager();
			}
			return _instance;
		}
	}

	static App42Manager _instance;

	ScoreBoardService scoreBoardService;

	string gameName = "trainLeaderBoard";

	public App42Manager()
	{
		App42Log.SetDebug(true);
		App42API.Initialize("YOUR_APP42_API_KEY", "YOUR_APP42_SECRET_KEY");
		scoreBoardService = App42API.BuildScoreBoardService();
	}

	public static string SPLITE_STR  = "_topscore01_";
	
	public static string SPLITE_STR2 = " topscore01 ";

	UnityCallBack saveScoreCB = new UnityCallBack();

	/// <summary>
	/// Repeating a request before its reply arrives replaces the pending action, so only the latest
	/// caller is answered.
	/// </summary>
	public void saveScore (int score, string id, string name, Action<List<FBScoreVO>> callBack)
	{
		saveScoreCB._callBack = callBack;

		scoreBoardService.SaveUserScore (gameName, id+SPLITE_STR+name, score, saveScoreCB);
	}

	UnityCallBack getTopScoreCB = new UnityCallBack();

	public void getTopScores (Action<List<FBScoreVO>> callBack, int startDex, int count)
	{
		getTopScoreCB._callBack = callBack;

		// The offset is set on the service first, so count rankers are returned starting at
		// startDex.
		scoreBoardService.SetPageOffset(startDex);
		scoreBoardService.GetTopNRankers (gameName , count, getTopScoreCB);
	}

	UnityCallBack getUserRankCB = new UnityCallBack();
	
	public void getUserRank (string id, string name, Action<List<FBScoreVO>> callBack)
	{
		getUserRankCB._callBack = callBack;

		scoreBoardService.GetUserRanking(gameName, id+SPLITE_STR+name, getUserRankCB);
	}

	UnityCallBack getBestScoreCB = new UnityCallBack();

	public void getMyBestScore (string id, string name, Action<List<FBScoreVO>> callBack)
	{
		getBestScoreCB._callBack = callBack;

		scoreBoardService.GetHighestScoreByUser(gameName, id+SPLITE_STR+name, getBestScoreCB);
	}
}


public class UnityCallBack : App42CallBack {
	public Action<List<FBScoreVO>> _callBack;

	public void OnSuccess(object response)
	{
		List<FBScoreVO> list = new List<FBScoreVO>();

		Game game = (Game)response; 
		App42Log.Console("gameName is " + game.GetName());
		for(int i=0;i<game.GetScoreList().Count;i++)
		{	
			App42Log.Console("userName is : " + game.GetScoreList()[i].GetUserName());
			App42Log.Console("score is : " + game.GetScoreList()[i].GetValue());
			App42Log.Console("scoreId is : " + game.GetScoreList()[i].GetScoreId());
			App42Log.Console("rank is : " + game.GetScoreList()[i].GetRank());

			FBScoreVO vo = new FBScoreVO();

			string userName = game.GetScoreList()[i].GetUserName();

			// A key such as "123_topscore01_Ann" splits into id "123" and name "Ann"; a name
			// holding the separator twice gives three parts and falls through to the next
			// attempts.
			string[] names = userName.Split(new string[]{App42Manager.SPLITE_STR}, StringSplitOptions.None);

			if(names.Length!=2)
			{
				names = userName.Split(new string[]{App42Manager.SPLITE_STR2}, StringSplitOptions.None);
				vo.isFBAccount = false;
			}
			
			if(names.Length!=2){
				// Keys matching neither separator use the whole string as both id and name.
				names = new string[]{userName, userName};
			}

			if(names.Length==2)
			{
				list.Add(vo);
				vo.name = names[1];
				vo.id = names[0];
				vo.score = (int)game.GetScoreList()[i].GetValue();

				// Date and rank parse failures are swallowed, leaving the entry's defaults for
				// those fields.
				try{
					vo.date = game.GetScoreList()[i].GetCreatedOn().ToShortDateString();
				}catch(Exception){
				}

				try{
					vo.rank = int.Parse(game.GetScoreList()[i].GetRank());
				}catch(Exception){
				}
			}
		}

		if(_callBack!=null)
		{
			_callBack(list);
		}
		
		// Clearing the action makes each request answer at most once; OnException answers with
		// null instead of a list.
		_callBack = null;
	}
	
	public void OnException(Exception e)
	{
		App42Log.Console("Exception : " + e);

		if(_callBack!=null)
		{
			_callBack(null);
		}
		
		_callBack = null;
	}
}
