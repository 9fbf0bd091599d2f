// The host plays Unity's part (see README): it loads the first scene, runs frames, and turns typed commands into taps,
// drags and keys, printing what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Each command acts and then runs one or more frames through Engine.Step or Engine.Run, so what it
/// prints reflects the game after it has reacted.
/// </summary>
public static class Host
{
	/// <summary>
	/// Reads the --data and --user pairs, boots the game, then runs one command per input line
	/// until the input ends, "quit" is typed or the game asks to quit.
	/// </summary>
	public static int Main(string[] args)
	{
		string data = "data", user = "Player";
		// The i + 1 bound skips a trailing flag that has no value. A value is taken as given, so
		// "--data --user x" makes "--user" the data folder and leaves the user as Player.
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--data") data = args[++i];
			else if (args[i] == "--user") user = args[++i];
		}
		Boot(data, user);
		Console.WriteLine("scene " + SceneManager.GetActiveScene().name + " (type show, click PATH, key NAME, touch X Y, drag X1 Y1 X2 Y2, type PATH TEXT, slide PATH VALUE, wait SECONDS, pause, resume, quit)");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			// Blank lines and lines starting with # are skipped, so a command script can carry its
			// own comments.
			if (line.Length == 0 || line.StartsWith("#")) continue;
			if (line == "quit") break;
			Console.Write(Execute(line));
			// The quit flag is checked after each command because the frames that command ran may
			// have made the game quit.
			if (Application.quitRequested) { Console.WriteLine("the game quit"); break; }
		}
		return 0;
	}

	/// <summary>Starts the game afresh: data folder, scene table, first scene loaded and handed on.</summary>
	public static void Boot(string dataDir, string user = "Player")
	{
		// The culture is set for new threads and for this one, so numbers are parsed and printed
		// with a dot whatever the machine's locale.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Engine and quit state are reset first, so a second Boot starts from nothing an earlier
		// run left behind.
		Engine.Reset();
		Application.quitRequested = false;
		Application.SetPersistentDataPath(dataDir);
		Facebook.Unity.FB.LocalUserName = user;
		// Register sets up the physics and fills the scene table before the first scene is loaded
		// by name.
		Scenes.Register();
		SceneManager.LoadScene(Scenes.First);
		// A tenth of a second of frames runs before the first command is read, so the first scene
		// is already running.
		Engine.Run(0.1f);
	}

	/// <summary>Runs one command and returns what it prints.</summary>
	public static string Execute(string line)
	{
		// Empty entries are dropped, so repeated spaces between words do not matter. The first
		// word picks the command.
		var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// F parses the i-th word. A missing word throws IndexOutOfRangeException and a non-number
		// throws FormatException, and both are reported below as a bad command.
		float F(int i) => float.Parse(a[i], CultureInfo.InvariantCulture);
		try
		{
			switch (a[0])
			{
				case "show":
					Engine.Step();
					return Show();
				case "click": return Click(line.Substring(5).Trim());
				// The text is everything after the path's first occurrence in the line. For "type
				// Name Ann Lee" the path is "Name" and the text is "Ann Lee".
				case "type": return Type(a[1], line.Substring(line.IndexOf(a[1]) + a[1].Length).Trim());
				case "slide": return Slide(a[1], F(2));
				case "key":
					// The key name is matched ignoring case, so "key escape" works. An unknown
					// name throws ArgumentException, which is reported as a bad command.
					Input.PressKey(Enum.Parse<KeyCode>(a[1], true));
					Engine.Step();
					return "";
				case "touch":
					// A touch is a drag whose start and end are the same point, so it gets the
					// same press, move and release frames.
					Pointer(new Vector3(F(1), F(2)), new Vector3(F(1), F(2)));
					return "";
				case "drag":
					Pointer(new Vector3(F(1), F(2)), new Vector3(F(3), F(4)));
					return "";
				case "wait":
					Engine.Run(F(1));
					return "";
				case "pause":
				case "resume":
					Engine.ApplicationPause(a[0] == "pause");
					Engine.Step();
					return "";
				default: return "unknown command: " + a[0] + "\n";
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
		{
			return "bad command: " + line + "\n";
		}
	}

	/// <summary>
	/// Presses at from and runs a frame, then moves a quarter of the way four times with a frame
	/// after each, ending exactly at to, then releases and runs a frame. That makes six frames in
	/// all.
	/// </summary>
	static void Pointer(Vector3 from, Vector3 to)
	{
		Input.SetMouse(0, true, from);
		Engine.Step();
		for (int i = 1; i <= 4; i++) { Input.mousePosition = Vector3.Lerp(from, to, i / 4f); Engine.Step(); }
		Input.SetMouse(0, false, to);
		Engine.Step();
	}

	/// <summary>
	/// Each root of the active scene, followed by its descendants.
	/// </summary>
	static IEnumerable<GameObject> Objects() =>
		SceneManager.GetActiveScene().GetRootGameObjects().SelectMany(r => r.GetComponentsInChildren<Transform>()).Select(t => t.gameObject);

	/// <summary>
	/// Builds the slash path from the root down. A name shared by several siblings gets a 1-based
	/// index, so the third of three "Row" children of "List" becomes "List/Row[3]". Roots never get
	/// an index.
	/// </summary>
	public static string PathOf(GameObject go)
	{
		var parts = new List<string>();
		for (var t = go.transform; t != null; t = t.parent)
		{
			// rows of a list share a name: the n-th of them is name[n]
			var same = t.parent == null ? null : t.parent.Cast<Transform>().Where(c => c.name == t.name).ToList();
			parts.Insert(0, same != null && same.Count > 1 ? t.name + "[" + (same.IndexOf(t) + 1) + "]" : t.name);
		}
		return string.Join("/", parts);
	}

	/// <summary>
	/// An object with no Canvas above it counts as on screen. Only a disabled canvas hides it.
	/// </summary>
	static bool OnCanvas(GameObject go)
	{
		var canvas = go.GetComponentInParent<Canvas>();
		return canvas == null || canvas.enabled;
	}

	/// <summary>Drawn: on an enabled canvas and not faded out by a canvas group.</summary>
	static bool Visible(GameObject go) => OnCanvas(go) && go.transform.GetComponentsInParent<CanvasGroup>().All(g => g.alpha > 0);

	/// <summary>Whether a tap reaches the object: its canvas takes input and no canvas group blocks it.</summary>
	static bool Reachable(GameObject go)
	{
		if (!OnCanvas(go)) return false;
		var ray = go.GetComponentInParent<GraphicRaycaster>();
		// A switched-off raycaster means the canvas is drawn but ignores taps.
		if (ray != null && !ray.enabled) return false;
		// Any canvas group above the object, its own included, that is not interactable or does
		// not block raycasts refuses the tap.
		foreach (var g in go.transform.GetComponentsInParent<CanvasGroup>()) if (!g.interactable || !g.blocksRaycasts) return false;
		var sel = go.GetComponent<Selectable>();
		// An object without a Selectable is reachable. A Selectable must also be interactable.
		return sel == null || sel.interactable;
	}

	/// <summary>
	/// Handling pointer-down or click makes an object a button. A pointer-up handler alone does
	/// not.
	/// </summary>
	static bool Clickable(GameObject go) => go.GetComponents<IPointerClickHandler>().Any() || go.GetComponents<IPointerDownHandler>().Any();

	/// <summary>
	/// Walks every object on an enabled canvas in Objects order. Text, images and sliders are
	/// listed only when drawn, input fields only when reachable, and buttons only when both
	/// clickable and reachable. A clickable image is listed as a button with its sprite instead of
	/// as an image.
	/// </summary>
	public static string Show()
	{
		var sb = new StringBuilder();
		sb.AppendLine("scene " + SceneManager.GetActiveScene().name);
		if (ADManager.instance != null && ADManager.instance.bannerVisible) sb.AppendLine("banner ad shown");
		foreach (var go in Objects().Where(OnCanvas))
		{
			bool seen = Visible(go);
			var text = go.GetComponent<Text>();
			// Line breaks in a Text become " / " so each item stays on one output line.
			if (seen && text != null && text.enabled && !string.IsNullOrEmpty(text.text)) sb.AppendLine("text " + PathOf(go) + ": " + text.text.Replace("\n", " / "));
			var tm = go.GetComponent<TextMesh>();
			if (seen && tm != null && !string.IsNullOrEmpty(tm.text)) sb.AppendLine("text " + PathOf(go) + ": " + tm.text);
			var image = go.GetComponent<Image>();
			if (seen && image != null && image.sprite != null && !Clickable(go)) sb.AppendLine("image " + PathOf(go) + ": " + image.sprite.name);
			var input = go.GetComponent<InputField>();
			// An input field is listed with its current text even when that text is empty.
			if (input != null && Reachable(go)) sb.AppendLine("input " + PathOf(go) + ": " + input.text);
			var slider = go.GetComponent<Slider>();
			if (seen && slider != null) sb.AppendLine("slider " + PathOf(go) + ": " + slider.value + " of " + slider.minValue + ".." + slider.maxValue);
			if (Clickable(go) && Reachable(go)) sb.AppendLine("button " + PathOf(go) + (image != null && image.sprite != null ? ": " + image.sprite.name : ""));
		}
		if (SceneManager.GetActiveScene().name == "KickScene") sb.Append(KickInfo());
		return sb.ToString();
	}

	/// <summary>In the kick scene: where the ball, the goal, the keeper, the teammates and the big ball are on screen, and the session's flags.</summary>
	static string KickInfo()
	{
		// A replay reports only its camera: the first ABaseCam whose script and Camera are both
		// enabled.
		if (GameSession.isReplay)
		{
			var on = UnityEngine.Object.FindObjectsOfType<ABaseCam>().FirstOrDefault(c => c.enabled && c.GetComponent<Camera>().enabled);
			return on == null ? "" : "replay seen through " + on.name + "\n";
		}
		var s = GameSession.instance;
		var sb = new StringBuilder();
		var cam = InitScene.instance?.enableCam?.GetComponent<Camera>();
		// Nothing is added before the session and the kick camera exist.
		if (s == null || cam == null) return "";
		// Projects a world point through a camera and rounds it to whole screen pixels.
		string At(Camera c, Vector3 w) { var p = c.WorldToScreenPoint(w); return "(" + p.x.ToString("0") + ", " + p.y.ToString("0") + ")"; }
		var ball = GameObject.Find("Ball").transform.position;
		sb.AppendLine("ball at (" + ball.x.ToString("0.00") + ", " + ball.y.ToString("0.00") + ", " + ball.z.ToString("0.00") + "), on screen " + At(cam, ball));
		sb.AppendLine("goal on screen " + At(cam, GameConfig.doorPos + Vector3.up * 1.35f));
		var keeper = GameObject.FindGameObjectWithTag("keeper");
		if (keeper != null) sb.AppendLine("keeper on screen " + At(cam, keeper.transform.position));
		// Destroyed teammates and the one holding the ball are left out.
		foreach (var mate in s.teamMates.Where(m => m != null && m != s.HoldingBallTeamMate)) sb.AppendLine("teammate on screen " + At(cam, mate.transform.position));
		var panel = UnityEngine.Object.FindObjectsOfType<TouchBallPanel>().FirstOrDefault();
		if (panel != null)
		{
			var big = panel.transform.Find("ball").GetComponent<BigBall>();
			var panelCam = panel.transform.Find("Camera").GetComponent<Camera>();
			// The orthographic camera shows 2 × orthographicSize world units across Screen.height
			// pixels. So a radius of 1 with size 5 on a 1000-pixel screen prints 100.
			sb.AppendLine("big ball on screen " + At(panelCam, big.transform.position) + ", radius " + (big.ballRadius * Screen.height / (2 * panelCam.orthographicSize)).ToString("0"));
		}
		sb.AppendLine("shooted " + s.shooted + ", isGoal " + s.isGoal + ", isLose " + s.isLose + ", isEnd " + s.isEnd);
		return sb.ToString();
	}

	/// <summary>Typing into an input field: its text is replaced and the edit ends, as when the keyboard closes.</summary>
	static string Type(string path, string text)
	{
		var found = With<InputField>(path);
		// Zero or several matches refuse the command and change nothing.
		if (found.Count != 1) return (found.Count == 0 ? "no input field at " : "more than one ") + path + "\n";
		if (!Reachable(found[0])) return PathOf(found[0]) + " does not take the tap now\n";
		var field = found[0].GetComponent<InputField>();
		field.text = text;
		// onEndEdit is invoked by hand with the new text, right after the text is set.
		field.onEndEdit.Invoke(text);
		Engine.Step();
		return "typed " + PathOf(found[0]) + ": " + text + "\n";
	}

	/// <summary>
	/// Matches a full path or whole trailing segments: "Name" matches "Panel/Name" but not
	/// "Panel/UserName", because of the slash.
	/// </summary>
	static List<GameObject> With<T>(string path) where T : Component =>
		Objects().Where(g => g.GetComponent<T>() != null && (PathOf(g) == path || PathOf(g).EndsWith("/" + path))).ToList();

	/// <summary>Dragging a slider's handle: its value follows the finger to the given value in steps, then the finger lifts.</summary>
	static string Slide(string path, float value)
	{
		var found = With<Slider>(path);
		if (found.Count != 1) return (found.Count == 0 ? "no slider at " : "more than one ") + path + "\n";
		if (!Reachable(found[0])) return PathOf(found[0]) + " does not take the tap now\n";
		var slider = found[0].GetComponent<Slider>();
		float from = slider.value;
		// Four quarter steps with a frame after each, so 0 to 1 passes 0.25, 0.5, 0.75 and 1. The
		// printed value is whatever the slider kept.
		for (int i = 1; i <= 4; i++) { slider.value = Mathf.Lerp(from, value, i / 4f); Engine.Step(); }
		// Only pointer-up handlers get an event, built with no event system.
		foreach (var h in found[0].GetComponents<IPointerUpHandler>()) h.OnPointerUp(new PointerEventData(null));
		Engine.Step();
		return "slid " + PathOf(found[0]) + ": " + slider.value + "\n";
	}

	public static string Click(string path)
	{
		// a view kept hidden across scenes (its canvas off) is not on the screen to be tapped
		var found = Objects().Where(g => Clickable(g) && OnCanvas(g) && (PathOf(g) == path || PathOf(g).EndsWith("/" + path))).ToList();
		if (found.Count == 0) return "nothing to click at " + path + "\n";
		// Several matches are refused, and each full path is printed so the next click can name
		// one exactly.
		if (found.Count > 1) return "more than one " + path + ": " + string.Join(", ", found.Select(PathOf)) + "\n";
		var go = found[0];
		if (!Reachable(go)) return PathOf(go) + " does not take the tap now\n";
		// The path is taken before the handlers run, since a click may destroy the object or move
		// it elsewhere.
		string clicked = PathOf(go);
		// pointerPress is the object itself and the position is the current mouse, so handlers see
		// a press on this object where the pointer stands.
		var e = new PointerEventData(null) { position = Input.mousePosition, pointerPress = go };
		// Down, up and click go to every handler on the object in that order, then one frame runs.
		foreach (var h in go.GetComponents<IPointerDownHandler>()) h.OnPointerDown(e);
		foreach (var h in go.GetComponents<IPointerUpHandler>()) h.OnPointerUp(e);
		foreach (var h in go.GetComponents<IPointerClickHandler>()) h.OnPointerClick(e);
		Engine.Step();
		return "clicked " + clicked + "\n";
	}
}
