// Stand-in for Unity's core services: Time, Debug, Application, Screen, Input, PlayerPrefs (kept in a file),
// Resources (data files and prefab descriptions from a Resources folder; art as blank placeholders), WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// Plain fields here, set by whatever drives the frames; in Unity the engine advances them,
		/// and of these only timeScale and fixedDeltaTime can be assigned.
		/// </summary>
		public static float time, deltaTime, unscaledTime, realtimeSinceStartup;
		public static float timeScale = 1f, fixedDeltaTime = 0.02f;
		public static int frameCount;
		internal static void Reset() { time = deltaTime = unscaledTime = realtimeSinceStartup = 0; timeScale = 1; fixedDeltaTime = 0.02f; frameCount = 0; }
	}

	public static class Debug
	{
		public static Action<string> Output = s => Console.Error.WriteLine(s);
		public static void Log(object m) => Output(m?.ToString() ?? "Null");
		public static void LogWarning(object m) => Output("Warning: " + m);
		public static void LogError(object m) => Output("Error: " + m);
		public static void LogException(Exception e) => Output("Exception: " + e);
		public static void DrawLine(Vector3 a, Vector3 b, Color? c = null, float d = 0) { }
		public static void DrawRay(Vector3 a, Vector3 b, Color? c = null, float d = 0) { }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
	public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Icelandic = 19, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown }

	public static class Application
	{
		static string dataPath = Path.GetFullPath("data");
		public static string persistentDataPath => dataPath;
		/// <summary>Stand-in only: where PlayerPrefs and saved files live (the host's --data DIR).</summary>
		public static void SetPersistentDataPath(string dir) { dataPath = Path.GetFullPath(dir); Directory.CreateDirectory(dataPath); PlayerPrefs.Reload(); }
		public static bool isEditor => false;
		/// <summary>
		/// Always Android here, whatever the host, where Unity reports the platform actually
		/// running.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static SystemLanguage systemLanguage
		{
			get
			{
				// Taken from the LANG variable and limited to English and the two Chinese forms;
				// Unity reports the device's own language.
				var lang = Environment.GetEnvironmentVariable("LANG") ?? "";
				if (lang.StartsWith("zh_CN") || lang.StartsWith("zh_SG")) return SystemLanguage.ChineseSimplified;
				if (lang.StartsWith("zh")) return SystemLanguage.ChineseTraditional;
				return SystemLanguage.English;
			}
		}
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; } = -1;
		public static string bundleIdentifier => "com.example.game";
		public static bool quitRequested;
		/// <summary>
		/// Only sets quitRequested and logs; unlike Unity's player, the process keeps running.
		/// </summary>
		public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }
		public static void OpenURL(string url) => Console.WriteLine("open url: " + url);
		public static void LoadLevel(string name) => SceneManager.LoadScene(name);
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 1280 by 720, where Unity reports the actual display or window size.
		/// </summary>
		public static int width => 1280;
		public static int height => 720;
		public static int sleepTimeout { get; set; }
	}

	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Mouse0 = 323, Mouse1, Mouse2 }

	public static class Input
	{
		internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		internal static readonly bool[] mouseDown = new bool[3], mouseHeld = new bool[3], mouseUp = new bool[3];
		public static Vector3 mousePosition { get; set; }
		public static bool GetKeyDown(KeyCode k) => down.Contains(k);
		public static bool GetKeyUp(KeyCode k) => up.Contains(k);
		public static bool GetMouseButtonDown(int b) => mouseDown[b];
		public static bool GetMouseButton(int b) => mouseHeld[b] || mouseDown[b];
		public static bool GetMouseButtonUp(int b) => mouseUp[b];
		/// <summary>Stand-in only: a key pressed and released within this frame.</summary>
		public static void PressKey(KeyCode k) { down.Add(k); up.Add(k); }
		/// <summary>Stand-in only: the mouse button goes down (true) or up (false) this frame at pos.</summary>
		public static void SetMouse(int b, bool pressed, Vector3 pos)
		{
			mousePosition = pos;
			if (pressed) mouseDown[b] = mouseHeld[b] = true;
			else if (mouseHeld[b]) { mouseHeld[b] = false; mouseUp[b] = true; }
		}
		internal static void Clear(bool all = false)
		{
			down.Clear(); up.Clear();
			for (int i = 0; i < 3; i++) { mouseDown[i] = mouseUp[i] = false; if (all) mouseHeld[i] = false; }
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;
		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.xml");
		static Dictionary<string, object> Prefs { get { if (prefs == null) Load(); return prefs; } }
		internal static void Reload() => prefs = null;
		static void Load()
		{
			prefs = new Dictionary<string, object>();
			if (!File.Exists(FilePath)) return;
			var doc = new XmlDocument { PreserveWhitespace = true }; doc.Load(FilePath);
			foreach (XmlElement e in doc.DocumentElement.ChildNodes.OfType<XmlElement>())
			{
				string k = e.GetAttribute("key"), v = e.InnerText;
				prefs[k] = e.GetAttribute("type") switch { "int" => int.Parse(v), "float" => float.Parse(v, System.Globalization.CultureInfo.InvariantCulture), _ => (object)v };
			}
		}
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			var doc = new XmlDocument();
			var root = doc.AppendChild(doc.CreateElement("prefs"));
			foreach (var kv in Prefs)
			{
				var e = doc.CreateElement("pref");
				e.SetAttribute("key", kv.Key);
				e.SetAttribute("type", kv.Value is int ? "int" : kv.Value is float ? "float" : "string");
				e.InnerText = kv.Value is float f ? f.ToString("R", System.Globalization.CultureInfo.InvariantCulture) : kv.Value.ToString();
				root.AppendChild(e);
			}
			using var w = XmlWriter.Create(FilePath, new XmlWriterSettings { CheckCharacters = false, NewLineHandling = NewLineHandling.Entitize });
			doc.Save(w);
		}
		public static bool HasKey(string k) => Prefs.ContainsKey(k);
		public static void DeleteKey(string k) { Prefs.Remove(k); Save(); }
		public static void DeleteAll() { Prefs.Clear(); Save(); }
		public static int GetInt(string k, int d = 0) => Prefs.TryGetValue(k, out var v) && v is int i ? i : d;
		public static float GetFloat(string k, float d = 0) => Prefs.TryGetValue(k, out var v) && v is float f ? f : d;
		public static string GetString(string k, string d = "") => Prefs.TryGetValue(k, out var v) && v is string s ? s : d;
		/// <summary>
		/// Each Set and Delete rewrites the whole file at once; Unity keeps changes in memory until
		/// Save or a normal quit.
		/// </summary>
		public static void SetInt(string k, int v) { Prefs[k] = v; Save(); }
		public static void SetFloat(string k, float v) { Prefs[k] = v; Save(); }
		public static void SetString(string k, string v) { Prefs[k] = v ?? ""; Save(); }
	}

	// ---- assets ----
	public class TextAsset : Object { public string text { get; internal set; } }
	public enum TextureFormat { RGBA32 = 4 }
	public class Texture : Object { public int width { get; internal set; } = 1; public int height { get; internal set; } = 1; }
	public class Texture2D : Texture { public Texture2D(int w, int h, TextureFormat f, bool mip) { width = w; height = h; } }
	public class RenderTexture : Texture { }
	public class Sprite : Object { public static Sprite Create(Texture2D t, Rect r, Vector2 pivot) => new Sprite { name = t?.name }; }
	public class Material : Object
	{
		public Color color { get; set; } = Color.white;
		public void SetTextureOffset(string n, Vector2 v) { }
	}
	/// <summary>
	/// Placeholder clips last one second, where Unity gives the clip's real duration.
	/// </summary>
	public class AudioClip : Object { public float length { get; internal set; } = 1f; }
	public class Mesh : Object { }
	public struct CombineInstance { public Mesh mesh; public Matrix4x4 transform; }

	public static class Resources
	{
		/// <summary>The folder that holds the data files and prefab descriptions (Unity's Assets/Resources).</summary>
		public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		internal static void ClearCache() => cache.Clear();

		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		public static Object Load(string path) => Load(path, typeof(Object));
		public static Object Load(string path, Type t)
		{
			string key = t.Name + ":" + path;
			if (cache.TryGetValue(key, out var o)) return o;
			o = LoadUncached(path, t);
			if (o != null) cache[key] = o;
			return o;
		}

		static Object LoadUncached(string path, Type t)
		{
			string file = Path.Combine(Root, path);
			string last = Path.GetFileName(path);
			if (t == typeof(TextAsset) || t == typeof(Object))
			{
				foreach (var ext in new[] { ".xml", ".txt", ".bytes", ".json" })
					if (File.Exists(file + ext)) return new TextAsset { text = File.ReadAllText(file + ext), name = last };
			}
			if (t == typeof(GameObject) || t == typeof(Object))
			{
				if (File.Exists(file + ".prefab")) return Prefabs.Load(file + ".prefab", last);
				if (t == typeof(GameObject)) return null;
			}
			// Sprites, materials and clips come back even when no such asset exists, where Unity
			// gives null for a missing path.
			if (t == typeof(Sprite)) return new Sprite { name = last };
			if (t == typeof(Material)) return new Material { name = last };
			if (t == typeof(AudioClip)) return new AudioClip { name = last };
			return null;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	/// <summary>Stand-in for the old web request: reads local files only (this machine has no network for the game).</summary>
	public class WWW : YieldInstruction
	{
		public string error { get; }
		public byte[] bytes { get; } = new byte[0];
		public WWW(string url)
		{
			string p = url.StartsWith("file://") ? "/" + url.Substring(7).TrimStart('/') : url;
			if (!url.Contains("://") || url.StartsWith("file://"))
			{
				if (File.Exists(p)) bytes = File.ReadAllBytes(p); else error = "file not found: " + p;
			}
			else error = "no network";
		}
		public void LoadImageIntoTexture(Texture2D t) { }
		public void Dispose() { }
	}

	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "ground", "friend", "enemey", "player", "teammate", "doorDangerTrigger", "onlyCollideGround", "ball", "keeper", "door", "tuto", "boundary" };
		public int value;
		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };
		public static int NameToLayer(string n) => Array.IndexOf(names, n);
	}
}
