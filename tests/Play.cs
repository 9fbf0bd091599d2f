using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Globalization;
using System.IO;
using System.Reflection;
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
		ResetStatics();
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
		ResetStatics();
		UnityEngine.Random.InitState(1);
		prepare?.Invoke();
		Host.Boot(dir);
		Log.Clear();
		Debug.Output = Log.Add;
	}

	/// <summary>The game started again on the same data folder, as after quitting it, by the given Facebook user.</summary>
	public static void Restart(string user = "Player")
	{
		var dir = Application.persistentDataPath;
		ResetStatics();
		Host.Boot(dir, user);
		Log.Clear();
	}

	public static string Do(string command) => Host.Execute(command);

	static List<(FieldInfo field, object value)> initialStatics;

	/// <summary>The game's static fields as a new process has them (each test is a new start of the app).</summary>
	static void ResetStatics()
	{
		if (initialStatics == null)
		{
			initialStatics = new List<(FieldInfo, object)>();
			foreach (var t in typeof(GameSession).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
			{
				RuntimeHelpers.RunClassConstructor(t.TypeHandle);
				foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly) initialStatics.Add((f, f.GetValue(null)));
			}
		}
		foreach (var (f, v) in initialStatics) f.SetValue(null, CopyOf(v));
	}

	static object CopyOf(object v) => v switch
	{
		null or string or ValueType or Delegate => v,
		Array a => a.Clone(),
		IList or IDictionary => Activator.CreateInstance(v.GetType(), v),
		_ => typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null)
	};
}
