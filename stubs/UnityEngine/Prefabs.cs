// Stand-in for Unity's prefab assets and Instantiate (not Unity API): reads a prefab description (plain XML:
// GameObjects, components by type name, field values, references by path) and deep-copies objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
	public static class Prefabs
	{
		const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly string[] Namespaces = { "", "UnityEngine.", "UnityEngine.UI.", "UnityEngine.EventSystems.", "UnityEngine.Purchasing." };
		static Dictionary<string, Type> types;

		public static Type FindType(string name)
		{
			if (types == null)
			{
				types = new Dictionary<string, Type>();
				// the scripts' own assembly may not be loaded yet: load every assembly beside this one that uses it
				foreach (var file in System.IO.Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
					try
					{
						var asm = Assembly.LoadFrom(file);
						if (asm.GetReferencedAssemblies().Any(r => r.Name == typeof(Prefabs).Assembly.GetName().Name)) asm.GetTypes();
					}
					catch (Exception) { }
				foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type[] ts; try { ts = a.GetTypes(); } catch (ReflectionTypeLoadException e) { ts = e.Types.Where(t => t != null).ToArray(); }
					foreach (var t in ts) if (t.FullName != null) types.TryAdd(t.FullName.Replace('+', '.'), t);
				}
			}
			foreach (var ns in Namespaces) if (types.TryGetValue(ns + name, out var t)) return t;
			return null;
		}

		internal static GameObject Load(string file, string name)
		{
			var doc = XDocument.Load(file);
			var fixups = new List<Action>();
			var eventFixups = new List<Action>();
			var root = Build(doc.Root, null, fixups, eventFixups, null);
			root.name = name;
			// values first, then the events (so that loading fires no listener)
			foreach (var f in fixups) f();
			foreach (var f in eventFixups) f();
			return root;
		}

		static GameObject Build(XElement e, GameObject parent, List<Action> fixups, List<Action> eventFixups, GameObject root)
		{
			bool rect = e.Elements().Any(c => c.Name.LocalName != "GameObject" && (typeof(EventSystems.UIBehaviour).IsAssignableFrom(FindType(c.Name.LocalName) ?? typeof(object))
				|| c.Name.LocalName == "RectTransform" || c.Name.LocalName == "Canvas" || c.Name.LocalName == "CanvasGroup")) || parent?.transform is RectTransform;
			var go = new GameObject((string)e.Attribute("name") ?? "GameObject", false, rect);
			root ??= go;
			if (parent != null) go.transform.SetParent(parent.transform, false);
			if (e.Attribute("active") != null) go.activeSelfField = (bool)e.Attribute("active");
			if (e.Attribute("tag") != null) go.tag = (string)e.Attribute("tag");
			if (e.Attribute("layer") != null) { var l = (string)e.Attribute("layer"); go.layer = int.TryParse(l, out var li) ? li : LayerMask.NameToLayer(l); }
			foreach (var c in e.Elements())
			{
				string tn = c.Name.LocalName;
				if (tn == "GameObject") { Build(c, go, fixups, eventFixups, root); continue; }
				var t = FindType(tn) ?? throw new Exception(file(e) + "unknown component " + tn);
				Component comp = t == typeof(Transform) || t == typeof(RectTransform) ? go.transform : go.AddComponent(t);
				foreach (var a in c.Attributes())
				{
					var comp1 = comp; var a1 = a; var root1 = root; var go1 = go;
					Action fix = () => SetMember(comp1, a1.Name.LocalName, a1.Value, root1, go1);
					var mt = (Type)t.GetField(a.Name.LocalName, Inst)?.FieldType ?? t.GetProperty(a.Name.LocalName, Inst)?.PropertyType;
					(mt != null && typeof(UnityEventBase).IsAssignableFrom(mt) ? eventFixups : fixups).Add(fix);
				}
				// a child element is one item of a list (or array) of a plain serializable class: <aniList name="run" list="f1;f2"/>
				foreach (var item in c.Elements())
				{
					var comp1 = comp; var item1 = item; var root1 = root; var go1 = go;
					fixups.Add(() => AddItem(comp1, item1, root1, go1));
				}
			}
			return go;
		}
		static string file(XElement e) => "prefab: ";

		static void SetMember(Component comp, string member, string value, GameObject root, GameObject self)
		{
			for (var t = comp.GetType(); t != null; t = t.BaseType)
			{
				if (t.GetField(member, Inst | BindingFlags.DeclaredOnly) is FieldInfo f) { f.SetValue(comp, Convert(f.FieldType, value, root, self, comp, member)); return; }
				// Unity's deserialization only ever writes fields, but here a member that resolves
				// to a property is set through its setter, so any code in that setter runs while
				// the prefab loads.
				if (t.GetProperty(member, Inst | BindingFlags.DeclaredOnly) is PropertyInfo p) { p.SetValue(comp, Convert(p.PropertyType, value, root, self, comp, member)); return; }
			}
			throw new Exception("prefab " + root.name + ": " + comp.GetType().Name + " has no member " + member);
		}

		static void AddItem(Component comp, XElement e, GameObject root, GameObject self)
		{
			var f = comp.GetType().GetField(e.Name.LocalName, Inst) ?? throw new Exception("prefab " + root.name + ": " + comp.GetType().Name + " has no list " + e.Name.LocalName);
			var it = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.GetGenericArguments()[0];
			var item = Activator.CreateInstance(it, true);
			foreach (var a in e.Attributes())
			{
				var m = it.GetField(a.Name.LocalName, Inst) ?? throw new Exception("prefab " + root.name + ": " + it.Name + " has no member " + a.Name.LocalName);
				m.SetValue(item, Convert(m.FieldType, a.Value, root, self, null, null));
			}
			if (f.FieldType.IsArray)
			{
				var old = (Array)f.GetValue(comp) ?? Array.CreateInstance(it, 0);
				var arr = Array.CreateInstance(it, old.Length + 1);
				old.CopyTo(arr, 0); arr.SetValue(item, old.Length);
				f.SetValue(comp, arr);
			}
			else
			{
				var list = (IList)f.GetValue(comp) ?? (IList)Activator.CreateInstance(f.FieldType);
				list.Add(item);
				f.SetValue(comp, list);
			}
		}

		static object Convert(Type t, string v, GameObject root, GameObject self, Component comp, string member)
		{
			if (typeof(UnityEventBase).IsAssignableFrom(t))
			{
				var ev = (UnityEventBase)(t.GetField(member, Inst)?.GetValue(comp) ?? t.GetProperty(member, Inst)?.GetValue(comp) ?? Activator.CreateInstance(t));
				foreach (var call in v.Split(';', StringSplitOptions.RemoveEmptyEntries)) ev.AddPersistent(ParseCall(call.Trim(), root, self));
				return ev;
			}
			if (t.IsArray)
			{
				var parts = v.Length == 0 ? new string[0] : v.Split(';');
				var arr = Array.CreateInstance(t.GetElementType(), parts.Length);
				for (int i = 0; i < parts.Length; i++) arr.SetValue(Convert(t.GetElementType(), parts[i].Trim(), root, self, comp, member), i);
				return arr;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (var p in v.Split(';', StringSplitOptions.RemoveEmptyEntries)) list.Add(Convert(t.GetGenericArguments()[0], p.Trim(), root, self, comp, member));
				return list;
			}
			if (t == typeof(string)) return v;
			if (t == typeof(bool)) return bool.Parse(v);
			if (t == typeof(int)) return int.Parse(v, CultureInfo.InvariantCulture);
			if (t == typeof(float)) return float.Parse(v, CultureInfo.InvariantCulture);
			if (t == typeof(double)) return double.Parse(v, CultureInfo.InvariantCulture);
			if (t.IsEnum) return Enum.Parse(t, v);
			var n = v.Split(',').Select(s => s.Trim()).ToArray();
			float F(int i) => i < n.Length ? float.Parse(n[i], CultureInfo.InvariantCulture) : 0;
			if (t == typeof(Vector3)) return new Vector3(F(0), F(1), F(2));
			if (t == typeof(Vector2)) return new Vector2(F(0), F(1));
			if (t == typeof(Color)) return new Color(F(0), F(1), F(2), n.Length > 3 ? F(3) : 1);
			if (t == typeof(Quaternion)) return Quaternion.Euler(F(0), F(1), F(2));
			if (t == typeof(PhysicMaterial)) return new PhysicMaterial { bounciness = F(0), dynamicFriction = F(1) };
			if (typeof(Object).IsAssignableFrom(t))
			{
				if (v == "" || v == "null") return null;
				int colon = v.IndexOf(':');
				if (colon > 0)
				{
					string kind = v.Substring(0, colon), path = v.Substring(colon + 1);
					return kind switch
					{
						"prefab" => Resources.Load<GameObject>(path) is GameObject g && t != typeof(GameObject) ? g.GetComponent(t) : Resources.Load<GameObject>(path),
						"sprite" => Resources.Load<Sprite>(path),
						"material" => Resources.Load<Material>(path),
						"audio" => Resources.Load<AudioClip>(path),
						_ => throw new Exception("prefab " + root.name + ": unknown reference " + v)
					};
				}
				var target = Resolve(root, v) ?? throw new Exception("prefab " + root.name + ": no object " + v);
				if (t == typeof(GameObject) || t == typeof(Object)) return target;
				return target.GetComponent(t) ?? throw new Exception("prefab " + root.name + ": " + v + " has no " + t.Name);
			}
			throw new Exception("prefab " + root.name + ": can't set " + t.Name + " from '" + v + "'");
		}

		static GameObject Resolve(GameObject root, string path) => path == "." ? root : root.transform.Find(path)?.gameObject;

		static PersistentCall ParseCall(string s, GameObject root, GameObject self)
		{
			string arg = null;
			int p = s.IndexOf('(');
			if (p > 0) { arg = s.Substring(p + 1, s.LastIndexOf(')') - p - 1); s = s.Substring(0, p); }
			int dot = s.LastIndexOf('.');
			var type = FindType(s.Substring(0, dot)) ?? throw new Exception("prefab " + root.name + ": unknown type in " + s);
			string method = s.Substring(dot + 1);
			Component target = null;
			for (var t = self.transform; t != null && target == null; t = t.parent) target = t.gameObject.GetComponent(type);
			if (target == null) throw new Exception("prefab " + root.name + ": no " + type.Name + " above " + self.name);
			var ms = type.GetMethods(Inst).Where(m => m.Name == method).ToList();
			var mi = ms.FirstOrDefault(m => m.GetParameters().Length == (arg == null ? 0 : 1)) ?? ms.FirstOrDefault()
				?? throw new Exception("prefab " + root.name + ": " + type.Name + " has no method " + method);
			object value = null;
			if (arg != null && mi.GetParameters().Length == 1)
			{
				var pt = mi.GetParameters()[0].ParameterType;
				value = typeof(Object).IsAssignableFrom(pt) ? Convert(pt, arg, root, self, null, null)
					: pt == typeof(string) ? arg : System.Convert.ChangeType(arg, pt, CultureInfo.InvariantCulture);
			}
			return new PersistentCall { target = target, method = mi, arg = value, hasArg = arg != null };
		}

		// ---- Instantiate ----
		internal static Object Clone(Object original)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is GameObject go) return CloneGameObject(go);
			if (original is Component c)
			{
				var clone = CloneGameObject(c.gameObject);
				int idx = c.gameObject.components.IndexOf(c);
				return clone.components[idx];
			}
			// Any other Object, such as a ScriptableObject or a Material, comes back as the very
			// same instance here, whereas Unity's Instantiate returns a new copy of it.
			return original;
		}

		internal static GameObject CloneGameObject(GameObject src, bool activate = true)
		{
			var map = new Dictionary<Object, Object>();
			var pairs = new List<(Component from, Component to)>();
			var root = CopyTree(src, map, pairs);
			root.name = src.name + "(Clone)";
			foreach (var (from, to) in pairs) CopyFields(from, to, map);
			// register: Awake/OnEnable for active objects, in hierarchy order
			foreach (var t in root.transform.Walk(true).ToList())
				foreach (var c in t.gameObject.components.ToList())
					if (c is MonoBehaviour mb) Engine.behaviours.Add(mb);
			if (activate && root.activeInHierarchy) Engine.ActiveChanged(root, true);
			return root;
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
		{
			var go = new GameObject(src.name, true, src.transform is RectTransform)
			{ activeSelfField = src.activeSelfField, tag = src.tag, layer = src.layer };
			map[src] = go;
			map[src.transform] = go.transform;
			pairs.Add((src.transform, go.transform));
			foreach (var c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = go;
				go.components.Add(n);
				map[c] = n;
				pairs.Add((c, n));
			}
			foreach (var ch in src.transform.children)
			{
				var cg = CopyTree(ch.gameObject, map, pairs);
				cg.transform.parentField = go.transform;
				go.transform.children.Add(cg.transform);
			}
			return go;
		}

		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		static FieldInfo[] Fields(Type t)
		{
			if (fieldCache.TryGetValue(t, out var fs)) return fs;
			var list = new List<FieldInfo>();
			bool stub = t.Assembly == typeof(Prefabs).Assembly;
			for (var x = t; x != null && x != typeof(Component) && x != typeof(Behaviour) && x != typeof(MonoBehaviour) && x != typeof(Object); x = x.BaseType)
				foreach (var f in x.GetFields(Inst | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) && !stub) continue;
					bool userStub = x.Assembly == typeof(Prefabs).Assembly;
					if (userStub || f.IsPublic || f.IsDefined(typeof(SerializeField), true)) list.Add(f);
				}
			return fieldCache[t] = list.ToArray();
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Transform ft)
			{
				var tt = (Transform)to;
				tt.localPosition = ft.localPosition; tt.localRotation = ft.localRotation; tt.localScale = ft.localScale;
				if (ft is RectTransform fr && tt is RectTransform tr)
				{ tr.pivot = fr.pivot; tr.sizeDelta = fr.sizeDelta; }
				return;
			}
			if (from is Behaviour fb) ((Behaviour)to).enabledField = fb.enabledField;
			foreach (var f in Fields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			switch (v)
			{
				// A null stays null in the clone, whereas Unity gives a serialized field of a
				// [Serializable] class a fresh default instance when it instantiates.
				case null: return null;
				case Object o: return map.TryGetValue(o, out var m) ? m : o;
				case UnityEventBase ev: return ev.CloneWith(x => map.TryGetValue(x, out var y) ? y : x);
				case string _: return v;
				case Array a:
					{
						var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
						for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
						return n;
					}
				case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
					{
						var n = (IList)Activator.CreateInstance(v.GetType());
						foreach (var x in l) n.Add(CopyValue(x, map));
						return n;
					}
				case object _ when v.GetType().IsClass && v.GetType().IsDefined(typeof(SerializableAttribute), false) && !v.GetType().FullName.StartsWith("System."):
					{
						// a plain serializable class of the game's (an item of a list): copied with its references remapped
						var n = Activator.CreateInstance(v.GetType(), true);
						foreach (var f in v.GetType().GetFields(Inst)) f.SetValue(n, CopyValue(f.GetValue(v), map));
						return n;
					}
				// Any other value, such as a Dictionary or an instance of a class without
				// [Serializable], ends up as one object shared by the original and the clone.
				// Unity does not serialize such fields, so its clone keeps whatever its own
				// constructor and field initializers set.
				default: return v;
			}
		}
	}
}
