// Stand-in for UnityEngine.SceneManagement: a scene is the list of root prefabs it starts with (the host's scene table);
// a load takes effect at the end of the frame, as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public string name { get; internal set; }
		public GameObject[] GetRootGameObjects() => Engine.liveObjects.Where(g => !g.destroyed && g.transform.parent == null).ToArray();
	}

	public static class SceneManager
	{
		/// <summary>Stand-in only: scene name to the root prefabs (Resources paths) it starts with; in build order.</summary>
		public static readonly List<KeyValuePair<string, string[]>> Scenes = new List<KeyValuePair<string, string[]>>();
		static Scene active;
		static string pending;
		static AsyncOperation pendingOp;
		internal static float loadTime;
		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene() => active;
		public static void LoadScene(string name) { pending = name; pendingOp = null; }
		public static void LoadScene(int index) => LoadScene(Scenes[index].Key);
		public static void LoadScene(string name, LoadSceneMode mode) => LoadScene(name);
		public static AsyncOperation LoadSceneAsync(string name)
		{
			LoadScene(name);
			return pendingOp = new AsyncOperation();
		}

		internal static void Reset() { active = default; pending = null; pendingOp = null; sceneLoaded = null; }

		internal static void ProcessPending()
		{
			if (pending == null) return;
			string name = pending; var op = pendingOp;
			pending = null; pendingOp = null;
			int index = Scenes.FindIndex(s => s.Key == name);
			if (index < 0) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings"); return; }
			var old = active;
			foreach (var go in Engine.liveObjects.Where(g => g.transform.parent == null && !g.dontDestroy && !g.destroyed).ToList())
				Engine.DestroyNow(go);
			active = new Scene { name = name };
			loadTime = Time.time;
			var roots = new List<GameObject>();
			foreach (var path in Scenes[index].Value)
			{
				var prefab = Resources.Load<GameObject>(path);
				if (prefab == null) { Debug.LogError("scene " + name + ": no prefab " + path); continue; }
				var go = Prefabs.CloneGameObject(prefab, false);
				go.name = prefab.name;
				roots.Add(go);
			}
			// every object of the scene exists before the first Awake, as in Unity
			foreach (var go in roots) if (go.activeInHierarchy) Engine.ActiveChanged(go, true);
			if (op != null) op.isDone = true;
			sceneLoaded?.Invoke(active, LoadSceneMode.Single);
		}
	}
}
