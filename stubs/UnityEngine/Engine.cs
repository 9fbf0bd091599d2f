// Stand-in for Unity's player loop (not part of Unity's API): the host and the tests call Engine.Step()/Run()
// to advance time and deliver Awake/Start/Update/..., coroutines, Invokes, tweens, destroys, scene loads and the
// replies of the stand-in servers (Later).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float s) { seconds = s; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool stopped, done, endOfFrame;
		internal int frame = -1;
		internal Func<bool> wait;
		internal Coroutine continuation;
	}

	public static class Engine
	{
		/// <summary>
		/// Every Step advances time by exactly this 1/30 s (scaled by Time.timeScale), so frame
		/// timing here is fixed and repeatable, unlike Unity, where each frame lasts as long as it
		/// takes to run and render.
		/// </summary>
		public const float FrameTime = 1f / 30f;
		internal static readonly List<GameObject> liveObjects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<InvokeCall> invokes = new List<InvokeCall>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<(float at, Object obj)> delayedDestroys = new List<(float, Object)>();
		internal static long order;
		static readonly List<Action> replies = new List<Action>();

		/// <summary>An answer from outside the game (a server) that reaches it on the next frame, as a network reply does.</summary>
		public static void Later(Action reply) => replies.Add(reply);
		static float fixedAccum;

		internal class InvokeCall { public MonoBehaviour owner; public string method; public float at, rate; public long order; }

		/// <summary>Forgets every object, pending call and setting (a fresh start for each test).</summary>
		public static void Reset()
		{
			foreach (var go in liveObjects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
			liveObjects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear();
			destroyQueue.Clear(); delayedDestroys.Clear(); replies.Clear();
			Time.Reset(); Input.Clear(true); DG.Tweening.DOTween.Clear(); SceneManager.Reset(); Physics.Reset(); Resources.ClearCache(); PlayerPrefs.Reload();
			fixedAccum = 0;
		}

		public static void Run(float seconds)
		{
			int n = Mathf.Max(1, Mathf.CeilToInt(seconds / FrameTime - 0.001f));
			for (int i = 0; i < n; i++) Step();
		}

		public static void Step()
		{
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.unscaledTime += FrameTime;
			// realtimeSinceStartup moves on by the fixed frame time with each Step, so it tracks
			// simulated frames and not the wall clock, unlike Unity, where it is measured real
			// time.
			Time.realtimeSinceStartup += FrameTime;
			Time.frameCount++;
			RunStarts();
			fixedAccum += Time.deltaTime;
			float dt = Time.deltaTime;
			while (fixedAccum >= Time.fixedDeltaTime - 1e-6f && Time.fixedDeltaTime > 0)
			{
				fixedAccum -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
				Physics.Step();
			}
			Time.deltaTime = dt;
			foreach (var reply in replies.ToList())
			{
				replies.Remove(reply);
				try { reply(); } catch (Exception e) { Debug.LogException(e); }
			}
			RunStarts();
			Broadcast("Update");
			RunInvokes();
			RunCoroutines(false);
			DG.Tweening.DOTween.Update();
			Broadcast("LateUpdate");
			RunCoroutines(true);
			foreach (var d in delayedDestroys.Where(d => d.at <= Time.time).ToList()) { delayedDestroys.Remove(d); destroyQueue.Add(d.obj); }
			while (destroyQueue.Count > 0)
			{
				var list = destroyQueue.ToList(); destroyQueue.Clear();
				foreach (var o in list) DestroyNow(o);
			}
			SceneManager.ProcessPending();
			Input.Clear();
		}

		/// <summary>The phone leaves (true) or returns to (false) the game: OnApplicationPause to every live behaviour.</summary>
		public static void ApplicationPause(bool paused)
		{
			foreach (var b in behaviours.ToArray())
				if (b.awoken && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnApplicationPause", paused, true);
		}

		static void RunStarts()
		{
			for (int guard = 0; guard < 10; guard++)
			{
				// checked again before each call: an earlier Start may have deactivated, disabled or destroyed the next
				static bool Due(MonoBehaviour b) => !b.started && b.awoken && !b.destroyed && b.enabledField && b.gameObject.activeInHierarchy;
				var pending = behaviours.Where(Due).ToList();
				if (pending.Count == 0) return;
				foreach (var b in pending)
				{
					if (!Due(b)) continue;
					b.started = true;
					var r = Invoke(b, "Start", null);
					if (r is IEnumerator e) StartCoroutine(b, e);
				}
			}
		}

		static void Broadcast(string message)
		{
			foreach (var b in behaviours.ToArray())
				if (b.started && !b.destroyed && b.enabledField && b.gameObject.activeInHierarchy && !destroyQueue.Contains(b) && !destroyQueue.Contains(b.gameObject))
					Call(b, message, null, false);
		}

		static void RunInvokes()
		{
			for (int guard = 0; guard < 1000; guard++)
			{
				var due = invokes.Where(i => i.at <= Time.time + 1e-5f).OrderBy(i => i.at).ThenBy(i => i.order).FirstOrDefault();
				if (due == null) return;
				if (due.rate > 0) due.at += due.rate; else invokes.Remove(due);
				if (due.owner == null) { invokes.Remove(due); continue; }
				if (!Call(due.owner, due.method, null, false)) Debug.LogError("Trying to Invoke method: " + due.owner.GetType().Name + "." + due.method + " couldn't be called.");
			}
		}

		// ---- messages ----
		static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
		internal static MethodInfo FindMethod(Type t, string name)
		{
			if (methodCache.TryGetValue((t, name), out var m)) return m;
			for (var x = t; x != null && m == null; x = x.BaseType)
				m = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(mi => mi.Name == name && mi.GetParameters().Length <= 1).OrderBy(mi => mi.GetParameters().Length).FirstOrDefault();
			return methodCache[(t, name)] = m;
		}
		/// <summary>Calls a message method by name; an exception is logged, as Unity does. Returns whether it exists.</summary>
		internal static bool Call(MonoBehaviour b, string name, object arg, bool passArg)
		{
			var m = FindMethod(b.GetType(), name);
			if (m == null) return false;
			try
			{
				var ps = m.GetParameters();
				object r = m.Invoke(b, ps.Length == 0 ? null : new[] { passArg || arg != null ? arg : DefaultArg(ps[0]) });
				if (r is IEnumerator e) StartCoroutine(b, e);
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
			return true;
		}
		static object DefaultArg(ParameterInfo p) => p.HasDefaultValue ? p.DefaultValue : (p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null);
		internal static object Invoke(MonoBehaviour b, string name, object arg)
		{
			var m = FindMethod(b.GetType(), name);
			if (m == null) return null;
			try { return m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); return null; }
		}

		// ---- lifecycle ----
		internal static void Register(Component c, bool active)
		{
			if (c is MonoBehaviour mb)
			{
				behaviours.Add(mb);
				if (active) Awake(mb);
			}
		}
		static void Awake(MonoBehaviour mb)
		{
			if (mb.awoken || mb.destroyed) return;
			mb.awoken = true;
			Call(mb, "Awake", null, false);
			if (mb.enabledField && !mb.destroyed && mb.gameObject.activeInHierarchy) { mb.onEnabled = true; Call(mb, "OnEnable", null, false); }
		}
		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			foreach (var t in go.transform.Walk(true).ToList())
			{
				if (t != go.transform && !t.gameObject.activeSelfField) continue;
				if (t.Up().Any(p => p != go.transform && p.IsChildOf(go.transform) && !p.gameObject.activeSelfField)) continue;
				foreach (var c in t.gameObject.components.ToList())
				{
					if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
					if (nowActive && !mb.gameObject.activeInHierarchy) continue;
					if (nowActive) { if (!mb.awoken) Awake(mb); else if (mb.enabledField && !mb.onEnabled) { mb.onEnabled = true; Call(mb, "OnEnable", null, false); } }
					else if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable", null, false); }
				}
				if (!nowActive) foreach (var co in coroutines) if (co.owner != null && co.owner.gameObject == t.gameObject) co.stopped = true;
			}
		}
		internal static void DestroyNow(Object o)
		{
			if (o == null) return;
			if (o is GameObject go)
			{
				foreach (var t in go.transform.Walk(true).Reverse().ToList())
				{
					foreach (var c in t.gameObject.components.ToList()) DestroyComponent(c, false);
					t.gameObject.destroyed = true;
					liveObjects.Remove(t.gameObject);
				}
				go.transform.parentField?.children.Remove(go.transform);
			}
			else if (o is Component c) DestroyComponent(c, true);
			else o.destroyed = true;
		}
		static void DestroyComponent(Component c, bool remove)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour mb)
			{
				if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable", null, false); }
				if (mb.awoken) Call(mb, "OnDestroy", null, false);
				behaviours.Remove(mb);
				foreach (var co in coroutines) if (co.owner == mb) co.stopped = true;
				invokes.RemoveAll(i => i.owner == mb);
			}
			c.destroyed = true;
			if (remove) c.gameObject.components.Remove(c);
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator e)
		{
			var co = new Coroutine { owner = owner };
			if (e == null) { co.done = true; return co; }
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				co.done = true; return co;
			}
			co.stack.Push(e);
			coroutines.Add(co);
			Advance(co);
			return co;
		}
		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var co in coroutines.ToList())
			{
				if (co.done || co.stopped || co.owner == null) continue;
				if (co.endOfFrame != endOfFrame) continue;
				if (!endOfFrame && co.frame == Time.frameCount) continue;
				if (co.wait != null && co.wait()) continue;
				Advance(co);
			}
			coroutines.RemoveAll(c => c.done || c.stopped || c.owner == null);
		}
		static void Advance(Coroutine co)
		{
			co.wait = null; co.endOfFrame = false; co.frame = Time.frameCount;
			while (co.stack.Count > 0)
			{
				var e = co.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); co.done = true; return; }
				if (co.stopped) return;
				if (!more) { co.stack.Pop(); continue; }
				object y = e.Current;
				switch (y)
				{
					case IEnumerator nested: co.stack.Push(nested); continue;
					case WaitForSeconds w: { float until = Time.time + w.seconds; co.wait = () => Time.time < until - 1e-5f; return; }
					case WaitForEndOfFrame _: co.endOfFrame = true; return;
					case Coroutine other:
						if (other.done || other.stopped) continue;
						other.continuation = co;
						co.wait = () => !(other.done || other.stopped || other.owner == null); return;
					case AsyncOperation op: co.wait = () => !op.isDone; return;
					default: return;
				}
			}
			co.done = true;
			var next = co.continuation;
			if (next != null && !next.done && !next.stopped && next.owner != null) Advance(next);
		}
	}
}
