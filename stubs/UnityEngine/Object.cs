// Stand-in for Unity's engine core (UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour):
// a real object hierarchy with components, messages by reflection, instantiate/destroy, as the game's scripts use it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;
		public override bool Equals(object o) => o is Object b ? this == b : (o == null && destroyed);
		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		public override string ToString() => name + " (" + GetType().Name + ")";

		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
		public static Object Instantiate(Object original) => Prefabs.Clone(original);

		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t)
		{
			if (obj == null) return;
			if (t <= 0f) Engine.destroyQueue.Add(obj); else Engine.delayedDestroys.Add((Time.time + t, obj));
		}
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj is GameObject g ? g : (obj as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.dontDestroy = true;
		}
		public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		public static Object[] FindObjectsOfType(Type t)
		{
			var res = new List<Object>();
			foreach (var go in Engine.liveObjects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (t.IsInstanceOfType(go)) { res.Add(go); continue; }
				foreach (var c in go.components) if (!c.destroyed && t.IsInstanceOfType(c)) res.Add(c);
			}
			return res.ToArray();
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfField = true, dontDestroy, isTemplate;
		public Transform transform { get; internal set; }
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public GameObject gameObject => this;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] comps) : this(name, true)
		{
			foreach (var t in comps) AddComponent(t);
		}
		internal GameObject(string name, bool live, bool rect = false)
		{
			this.name = name;
			transform = rect ? new RectTransform() : new Transform();
			transform.gameObject = this;
			components.Add(transform);
			if (live) Engine.liveObjects.Add(this); else isTemplate = true;
		}

		public bool activeSelf => activeSelfField;
		public bool activeInHierarchy => !destroyed && !isTemplate && activeSelfField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		/// <summary>Active in its tree: for a loaded prefab (never in a scene) its own and its parents' flags.</summary>
		internal bool activeInTree => isTemplate ? activeSelfField && (transform.parent == null || transform.parent.gameObject.activeInTree) : activeInHierarchy;

		public void SetActive(bool value)
		{
			if (activeSelfField == value) return;
			bool before = activeInHierarchy;
			activeSelfField = value;
			bool after = activeInHierarchy;
			if (before != after && !isTemplate) Engine.ActiveChanged(this, after);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type t)
		{
			var c = (Component)Activator.CreateInstance(t, true);
			c.gameObject = this;
			if (c is Transform) return c;
			components.Add(c);
			foreach (RequireComponent rc in t.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var rt in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (rt != null && GetComponent(rt) == null) AddComponent(rt);
			if (!isTemplate) Engine.Register(c, activeInHierarchy);
			return c;
		}
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type t) => components.FirstOrDefault(c => !c.destroyed && t.IsInstanceOfType(c));
		public T[] GetComponents<T>() => components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();
		public T GetComponentInChildren<T>() => transform.ChildComponent<T>();
		public T[] GetComponentsInChildren<T>() => transform.ChildComponents<T>();
		public T GetComponentInParent<T>() => transform.ParentComponent<T>();
		public bool CompareTag(string t) => tag == t;

		public void SendMessage(string m) => SendMessage(m, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string m, object v) => SendMessage(m, v, SendMessageOptions.RequireReceiver);
		public void SendMessage(string m, SendMessageOptions o) => SendMessage(m, null, o);
		public void SendMessage(string m, object v, SendMessageOptions o)
		{
			bool found = false;
			foreach (var c in components.ToArray())
				if (c is MonoBehaviour mb && !c.destroyed) found |= Engine.Call(mb, m, v, true);
			if (!found && o == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + m + " has no receiver!");
		}
		/// <summary>
		/// The options argument is ignored here: every level is sent with DontRequireReceiver, so
		/// nothing is logged when no object up the chain has the method, while Unity logs an error
		/// under RequireReceiver.
		/// </summary>
		public void SendMessageUpwards(string m, object v = null, SendMessageOptions o = SendMessageOptions.RequireReceiver)
		{
			for (var t = transform; t != null; t = t.parent) t.gameObject.SendMessage(m, v, SendMessageOptions.DontRequireReceiver);
		}

		public static GameObject Find(string path)
		{
			foreach (var go in Engine.liveObjects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (path.Contains('/'))
				{
					var p = path.TrimStart('/');
					if (go.transform.parent == null && p.StartsWith(go.name + "/"))
					{
						var t = go.transform.Find(p.Substring(go.name.Length + 1));
						if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				}
				else if (go.name == path) return go;
			}
			return null;
		}
		/// <summary>
		/// A tag that is not defined gives null here and an empty array from
		/// FindGameObjectsWithTag, unlike Unity, which throws for an undefined tag.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		public static GameObject[] FindGameObjectsWithTag(string tag) =>
			Engine.liveObjects.Where(g => !g.destroyed && g.tag == tag && g.activeInHierarchy).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject?.transform;
		public override string name { get => gameObject?.name; set { if (gameObject != null) gameObject.name = value; } }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public bool CompareTag(string t) => gameObject.tag == t;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component GetComponent(Type t) => gameObject.GetComponent(t);
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public T GetComponentInChildren<T>() => transform.ChildComponent<T>();
		public T[] GetComponentsInChildren<T>() => transform.ChildComponents<T>();
		public T GetComponentInParent<T>() => transform.ParentComponent<T>();
		public T[] GetComponentsInParent<T>() => transform.Up().SelectMany(t => t.gameObject.GetComponents<T>()).ToArray();
		public void SendMessage(string m) => gameObject.SendMessage(m);
		public void SendMessage(string m, object v) => gameObject.SendMessage(m, v);
		public void SendMessage(string m, SendMessageOptions o) => gameObject.SendMessage(m, o);
		public void SendMessage(string m, object v, SendMessageOptions o) => gameObject.SendMessage(m, v, o);
		public void SendMessageUpwards(string m, object v = null, SendMessageOptions o = SendMessageOptions.RequireReceiver) => gameObject.SendMessageUpwards(m, v, o);
	}

	public class Behaviour : Component
	{
		internal bool enabledField = true;
		public bool enabled
		{
			get => enabledField;
			set
			{
				if (enabledField == value) return;
				enabledField = value;
				if (this is MonoBehaviour mb && gameObject != null && gameObject.activeInHierarchy && mb.awoken && mb.onEnabled != value)
				{
					mb.onEnabled = value;
					Engine.Call(mb, value ? "OnEnable" : "OnDisable", null, false);
				}
			}
		}
		public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, onEnabled;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public void StopCoroutine(Coroutine c) { if (c != null) c.stopped = true; }
		public void StopAllCoroutines() { foreach (var c in Engine.coroutines) if (c.owner == this) c.stopped = true; }
		public void Invoke(string method, float time) => Engine.invokes.Add(new Engine.InvokeCall { owner = this, method = method, at = Time.time + time, order = Engine.order++ });
		public void InvokeRepeating(string method, float time, float rate) => Engine.invokes.Add(new Engine.InvokeCall { owner = this, method = method, at = Time.time + time, rate = rate, order = Engine.order++ });
		public void CancelInvoke(string method) => Engine.invokes.RemoveAll(i => i.owner == this && i.method == method);
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type t) { m_Type0 = t; }
		public RequireComponent(Type t, Type t1) { m_Type0 = t; m_Type1 = t1; }
		public RequireComponent(Type t, Type t1, Type t2) { m_Type0 = t; m_Type1 = t1; m_Type2 = t2; }
	}
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class DisallowMultipleComponent : Attribute { }
	/// <summary>
	/// The constructor arguments are dropped in this stub; Unity's RangeAttribute keeps them in its
	/// min and max fields.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	/// <summary>
	/// The text is dropped in this stub; Unity's TooltipAttribute keeps it in its tooltip field.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string t) { } }
	/// <summary>
	/// The text is dropped in this stub; Unity's HeaderAttribute keeps it in its header field.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string t) { } }
	[AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int a, int b) { } }
	[AttributeUsage(AttributeTargets.Field)] public class MultilineAttribute : Attribute { public MultilineAttribute() { } public MultilineAttribute(int l) { } }
	[AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string m) { } }
}
