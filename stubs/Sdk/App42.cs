// Stand-in for the App42 cloud SDK's leaderboard (com.shephertz.app42.paas.sdk.csharp), a game server that is not rebuilt:
// a small scoreboard per game name that keeps scores, answers top-N with paging, a user's best score and rank, and an
// error for an unknown user. As a server outlives its clients, the scores stay in a file in the data folder; answers
// come back through the callback on the next frame, as a network reply does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using com.shephertz.app42.paas.sdk.csharp.game;

namespace com.shephertz.app42.paas.sdk.csharp
{
	public interface App42CallBack { void OnSuccess(object response); void OnException(Exception e); }
	public class App42Exception : Exception { public App42Exception(string m) : base(m) { } }
	public static class App42Log
	{
		static bool debug;
		public static void SetDebug(bool d) => debug = d;
		public static void Console(string m) { if (debug) UnityEngine.Debug.Log(m); }
	}
	public static class App42API
	{
		public static void Initialize(string apiKey, string secretKey) { }
		public static ScoreBoardService BuildScoreBoardService() => new ScoreBoardService();
	}
}

namespace com.shephertz.app42.paas.sdk.csharp.game
{
	public class Game
	{
		readonly string name;
		readonly IList<Score> scores;
		internal Game(string name, IList<Score> scores) { this.name = name; this.scores = scores; }
		public string GetName() => name;
		public IList<Score> GetScoreList() => scores;
		public class Score
		{
			internal string user, id, rank; internal double value; internal DateTime created;
			public string GetUserName() => user;
			public double GetValue() => value;
			public string GetScoreId() => id;
			public string GetRank() => rank;
			public DateTime GetCreatedOn() => created;
		}
	}

	public class ScoreBoardService
	{
		/// <summary>The server's store, kept apart from the game's own files: one line a score (game, id, value, time, user).</summary>
		static string FilePath => Path.Combine(UnityEngine.Application.persistentDataPath, "app42-scoreboard.txt");
		int offset;
		static string[] Lines => File.Exists(FilePath) ? File.ReadAllLines(FilePath) : new string[0];
		static List<Game.Score> Board(string game) => Lines.Select(l => l.Split('\t', 5)).Where(p => p[0] == game)
			.Select(p => new Game.Score { id = p[1], value = double.Parse(p[2], CultureInfo.InvariantCulture), created = new DateTime(long.Parse(p[3])), user = p[4] }).ToList();
		static List<Game.Score> Best(string game) => Board(game).GroupBy(s => s.user).Select(g => g.OrderByDescending(s => s.value).First()).OrderByDescending(s => s.value).ToList();
		static Game.Score Ranked(Game.Score s, int rank) => new Game.Score { user = s.user, id = s.id, value = s.value, created = s.created, rank = rank.ToString() };

		public void SetPageOffset(int o) => offset = o;
		public void SaveUserScore(string game, string user, double score, App42CallBack cb)
		{
			var s = new Game.Score { user = user, value = score, id = (Lines.Length + 1).ToString(), created = DateTime.Now };
			File.AppendAllText(FilePath, string.Join("\t", game, s.id, score.ToString(CultureInfo.InvariantCulture), s.created.Ticks, user) + "\n");
			UnityEngine.Engine.Later(() => cb.OnSuccess(new Game(game, new List<Game.Score> { s })));
		}
		public void GetTopNRankers(string game, int max, App42CallBack cb)
		{
			var page = Best(game).Skip(offset).Take(max).Select((s, i) => Ranked(s, offset + i + 1)).ToList();
			UnityEngine.Engine.Later(() => cb.OnSuccess(new Game(game, page)));
		}
		public void GetUserRanking(string game, string user, App42CallBack cb)
		{
			var best = Best(game);
			int i = best.FindIndex(s => s.user == user);
			if (i < 0) UnityEngine.Engine.Later(() => cb.OnException(new App42Exception("No score for user " + user)));
			else UnityEngine.Engine.Later(() => cb.OnSuccess(new Game(game, new List<Game.Score> { Ranked(best[i], i + 1) })));
		}
		public void GetHighestScoreByUser(string game, string user, App42CallBack cb)
		{
			var s = Board(game).Where(x => x.user == user).OrderByDescending(x => x.value).FirstOrDefault();
			if (s == null) UnityEngine.Engine.Later(() => cb.OnException(new App42Exception("No score for user " + user)));
			else UnityEngine.Engine.Later(() => cb.OnSuccess(new Game(game, new List<Game.Score> { s })));
		}
	}
}
