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
		public static float time, deltaTime, unscaledDeltaTime, unscaledTime, realtimeSinceStartup, fixedTime, smoothDeltaTime;
		public static float timeScale = 1f, fixedDeltaTime = 0.02f, maximumDeltaTime = 0.33f;
		public static int frameCount;
		public static float timeSinceLevelLoad => time - SceneManager.loadTime;
		internal static void Reset() { time = deltaTime = unscaledDeltaTime = unscaledTime = realtimeSinceStartup = fixedTime = 0; timeScale = 1; fixedDeltaTime = 0.02f; frameCount = 0; }
	}

	public static class Debug
	{
		public static bool isDebugBuild => false;
		public static Action<string> Output = s => Console.Error.WriteLine(s);
		public static void Log(object m) => Output(m?.ToString() ?? "Null");
		public static void Log(object m, Object ctx) => Log(m);
		public static void LogFormat(string f, params object[] a) => Log(string.Format(f, a));
		public static void LogWarning(object m) => Output("Warning: " + m);
		public static void LogWarning(object m, Object ctx) => LogWarning(m);
		public static void LogError(object m) => Output("Error: " + m);
		public static void LogError(object m, Object ctx) => LogError(m);
		public static void LogErrorFormat(string f, params object[] a) => LogError(string.Format(f, a));
		public static void LogException(Exception e) => Output("Exception: " + e);
		public static void DrawLine(Vector3 a, Vector3 b, Color? c = null, float d = 0) { }
		public static void DrawRay(Vector3 a, Vector3 b, Color? c = null, float d = 0) { }
		public static void Assert(bool c) { }
		public static void Break() { }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
	public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Icelandic = 19, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		static string dataPath = Path.GetFullPath("data");
		public static string persistentDataPath => dataPath;
		public static string dataPathValue => dataPath;
		public static string temporaryCachePath => Path.Combine(dataPath, "cache");
		public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
		/// <summary>Stand-in only: where PlayerPrefs and saved files live (the host's --data DIR).</summary>
		public static void SetPersistentDataPath(string dir) { dataPath = Path.GetFullPath(dir); Directory.CreateDirectory(dataPath); PlayerPrefs.Reload(); }
		public static bool isEditor => false;
		public static bool isMobilePlatform => false;
		public static bool isPlaying => true;
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		public static SystemLanguage systemLanguage
		{
			get
			{
				var lang = Environment.GetEnvironmentVariable("LANG") ?? "";
				if (lang.StartsWith("zh_CN") || lang.StartsWith("zh_SG")) return SystemLanguage.ChineseSimplified;
				if (lang.StartsWith("zh")) return SystemLanguage.ChineseTraditional;
				return SystemLanguage.English;
			}
		}
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; } = -1;
		public static string bundleIdentifier => "com.example.game";
		public static string identifier => bundleIdentifier;
		public static string version => "1.0";
		public static string productName => "Game";
		public static NetworkReachability internetReachability => NetworkReachability.NotReachable;
		public static event Action Quitting;
		public static bool quitRequested;
		public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); Quitting?.Invoke(); }
		public static void OpenURL(string url) => Console.WriteLine("open url: " + url);
		public static void LoadLevel(string name) => SceneManager.LoadScene(name);
		public static string loadedLevelName => SceneManager.GetActiveScene().name;
	}

	public static class Screen
	{
		public static int width => 1280;
		public static int height => 720;
		public static float dpi => 96;
		public static int sleepTimeout { get; set; }
		public static bool fullScreen { get; set; }
		public static ScreenOrientation orientation { get; set; }
	}
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
	public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Mouse0 = 323, Mouse1, Mouse2 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch { public int fingerId; public Vector2 position, deltaPosition; public TouchPhase phase; public int tapCount; }

	public static class Input
	{
		internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), held = new HashSet<KeyCode>();
		internal static readonly bool[] mouseDown = new bool[3], mouseUp = new bool[3], mouseHeld = new bool[3];
		public static Vector3 mousePosition { get; set; }
		public static List<Touch> touchList = new List<Touch>();
		public static bool multiTouchEnabled { get; set; }
		public static bool GetKeyDown(KeyCode k) => down.Contains(k);
		public static bool GetKeyUp(KeyCode k) => up.Contains(k);
		public static bool GetKey(KeyCode k) => held.Contains(k) || down.Contains(k);
		public static bool GetMouseButtonDown(int b) => mouseDown[b];
		public static bool GetMouseButtonUp(int b) => mouseUp[b];
		public static bool GetMouseButton(int b) => mouseHeld[b] || mouseDown[b];
		public static int touchCount => touchList.Count;
		public static Touch GetTouch(int i) => touchList[i];
		public static Touch[] touches => touchList.ToArray();
		public static bool anyKeyDown => down.Count > 0 || mouseDown.Any(x => x);
		public static float GetAxis(string n) => 0;
		/// <summary>Stand-in only: a key pressed and released within this frame.</summary>
		public static void PressKey(KeyCode k) { down.Add(k); up.Add(k); }
		/// <summary>Stand-in only: the mouse button goes down (true) or up (false) this frame at pos.</summary>
		public static void SetMouse(int b, bool pressed, Vector3 pos)
		{
			mousePosition = pos;
			if (pressed) { mouseDown[b] = true; mouseHeld[b] = true; } else { mouseUp[b] = true; mouseHeld[b] = false; }
		}
		internal static void Clear()
		{
			down.Clear(); up.Clear();
			for (int i = 0; i < 3; i++) { mouseDown[i] = false; mouseUp[i] = false; }
			touchList.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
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
		public static void SetInt(string k, int v) { Prefs[k] = v; Save(); }
		public static void SetFloat(string k, float v) { Prefs[k] = v; Save(); }
		public static void SetString(string k, string v) { Prefs[k] = v ?? ""; Save(); }
	}

	// ---- assets ----
	public class TextAsset : Object
	{
		public string text { get; internal set; }
		public byte[] bytes { get; internal set; }
		public TextAsset() { }
		public TextAsset(string t) { text = t; }
	}
	public class Texture : Object { public virtual int width { get; set; } = 1; public virtual int height { get; set; } = 1; public FilterMode filterMode { get; set; } public TextureWrapMode wrapMode { get; set; } }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public class Texture2D : Texture
	{
		public Texture2D(int w, int h) { width = w; height = h; }
		public Texture2D(int w, int h, TextureFormat f, bool mip) : this(w, h) { }
		public bool LoadImage(byte[] data) => data != null && data.Length > 0;
		public void Apply() { }
		public void SetPixel(int x, int y, Color c) { }
		public Color GetPixel(int x, int y) => Color.clear;
		public byte[] EncodeToPNG() => new byte[0];
		public void ReadPixels(Rect r, int x, int y) { }
	}
	public class RenderTexture : Texture
	{
		public RenderTexture(int w, int h, int d) { width = w; height = h; }
		public static RenderTexture active { get; set; }
		public static RenderTexture GetTemporary(int w, int h, int d = 0) => new RenderTexture(w, h, d);
		public static void ReleaseTemporary(RenderTexture t) { }
		public void Release() { }
		public bool Create() => true;
	}
	public class Sprite : Object
	{
		public Texture2D texture { get; internal set; }
		public Rect rect { get; internal set; }
		public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / 100f, rect.height / 100f, 0));
		public static Sprite Create(Texture2D t, Rect r, Vector2 pivot) => new Sprite { texture = t, rect = r, name = t?.name };
		public static Sprite Create(Texture2D t, Rect r, Vector2 pivot, float ppu) => Create(t, r, pivot);
	}
	public class Shader : Object { public static Shader Find(string n) => new Shader { name = n }; }
	public class Material : Object
	{
		public Material() { }
		public Material(Material m) { name = m?.name; color = m?.color ?? Color.white; mainTexture = m?.mainTexture; }
		public Material(Shader s) { }
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get; set; } = Vector2.one;
		public Shader shader { get; set; }
		public int renderQueue { get; set; }
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public void SetTextureOffset(string n, Vector2 v) { props[n + "_ST"] = v; if (n == "_MainTex") mainTextureOffset = v; }
		public Vector2 GetTextureOffset(string n) => props.TryGetValue(n + "_ST", out var v) ? (Vector2)v : Vector2.zero;
		public void SetTextureScale(string n, Vector2 v) { }
		public void SetColor(string n, Color c) { props[n] = c; if (n == "_Color") color = c; }
		public Color GetColor(string n) => props.TryGetValue(n, out var v) ? (Color)v : color;
		public void SetFloat(string n, float f) => props[n] = f;
		public float GetFloat(string n) => props.TryGetValue(n, out var v) ? (float)v : 0;
		public void SetTexture(string n, Texture t) => props[n] = t;
		public bool HasProperty(string n) => true;
	}
	public class PhysicMaterial : Object { public float dynamicFriction { get; set; } = 0.6f; public float staticFriction { get; set; } = 0.6f; public float bounciness { get; set; } }
	public class AudioClip : Object
	{
		public float length { get; internal set; } = 1f;
		public int samples => (int)(length * frequency);
		public int frequency => 44100;
		public int channels => 1;
	}
	public class Font : Object { }
	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public int[] triangles { get; set; } = new int[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Bounds bounds { get; set; } = new Bounds(Vector3.zero, Vector3.one);
		public void CombineMeshes(CombineInstance[] c) { }
		public void CombineMeshes(CombineInstance[] c, bool merge) { }
		public void RecalculateBounds() { }
		public void RecalculateNormals() { }
	}
	public struct CombineInstance { public Mesh mesh; public Matrix4x4 transform; public int subMeshIndex; }

	public class ResourceRequest : AsyncOperation { public Object asset { get; internal set; } }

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
		public static T[] LoadAll<T>(string path) where T : Object => new T[0];
		public static ResourceRequest LoadAsync<T>(string path) where T : Object => new ResourceRequest { asset = Load<T>(path), isDone = true, progress = 1 };
		public static void UnloadUnusedAssets() { }
		public static void UnloadAsset(Object o) { }

		static Object LoadUncached(string path, Type t)
		{
			string file = Path.Combine(Root, path);
			string last = Path.GetFileName(path);
			if (t == typeof(TextAsset) || t == typeof(Object))
			{
				foreach (var ext in new[] { ".xml", ".txt", ".bytes", ".json" })
					if (File.Exists(file + ext)) return new TextAsset(File.ReadAllText(file + ext)) { name = last, bytes = File.ReadAllBytes(file + ext) };
			}
			if (t == typeof(GameObject) || t == typeof(Object))
			{
				if (File.Exists(file + ".prefab")) return Prefabs.Load(file + ".prefab", last);
				if (t == typeof(GameObject)) return null;
			}
			if (t == typeof(Sprite)) { var tex = new Texture2D(100, 100) { name = last }; return new Sprite { texture = tex, rect = new Rect(0, 0, 100, 100), name = last }; }
			if (t == typeof(Texture2D) || t == typeof(Texture)) return new Texture2D(100, 100) { name = last };
			if (t == typeof(Material)) return new Material { name = last };
			if (t == typeof(AudioClip)) return new AudioClip { name = last };
			if (t == typeof(Font)) return new Font { name = last };
			if (t == typeof(PhysicMaterial)) return new PhysicMaterial { name = last };
			return null;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
	}

	/// <summary>Stand-in for the old web request: reads local files only (this machine has no network for the game).</summary>
	public class WWW : CustomYieldInstruction, IDisposable
	{
		public string url { get; }
		public string error { get; }
		public byte[] bytes { get; } = new byte[0];
		public string text => System.Text.Encoding.UTF8.GetString(bytes);
		public bool isDone => true;
		public float progress => 1;
		public WWW(string url)
		{
			this.url = url;
			string p = url.StartsWith("file://") ? "/" + url.Substring(7).TrimStart('/') : url;
			if (!url.Contains("://") || url.StartsWith("file://"))
			{
				if (File.Exists(p)) bytes = File.ReadAllBytes(p); else error = "file not found: " + p;
			}
			else error = "no network";
		}
		public Texture2D texture => new Texture2D(100, 100);
		public void LoadImageIntoTexture(Texture2D t) { }
		public void Dispose() { }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier => "local-device";
		public static string deviceModel => "Linux";
		public static int systemMemorySize => 4096;
		public static string operatingSystem => "Linux";
	}
	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "ground", "friend", "enemey", "player", "teammate", "doorDangerTrigger", "onlyCollideGround", "ball", "keeper", "door", "tuto" };
		public int value;
		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };
		public static int NameToLayer(string n) => Array.IndexOf(names, n);
		public static string LayerToName(int l) => l >= 0 && l < names.Length ? names[l] : "";
		public static int GetMask(params string[] ns) => ns.Aggregate(0, (m, n) => NameToLayer(n) >= 0 ? m | 1 << NameToLayer(n) : m);
	}
}
