using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Test helpers: a fresh engine with its own data folder, the game started from the host, the log.</summary>
static class Play
{
	public static readonly List<string> Log = new List<string>();

	static string NewDataDir() => Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

	/// <summary>A fresh engine and data folder, no scene loaded; the game's language is English.</summary>
	public static void Fresh(int lang = 1)
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Engine.Reset();
		Application.SetPersistentDataPath(NewDataDir());
		Log.Clear();
		Debug.Output = Log.Add;
		LM.CURRENT_LANG = lang;
	}

	/// <summary>Starts the game as the host does, with saved preferences set first by prepare.</summary>
	public static void Start(Action prepare = null)
	{
		var dir = NewDataDir();
		Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
		Application.SetPersistentDataPath(dir);
		prepare?.Invoke();
		Host.Boot(dir);
		Log.Clear();
		Debug.Output = Log.Add;
	}

	public static string Do(string command) => Host.Execute(command);
}
