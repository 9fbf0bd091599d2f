// Stand-in for UnityEngine.Events: UnityEvent with runtime listeners and the persistent (inspector) calls of a prefab.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class PersistentCall
	{
		public Object target; public MethodInfo method; public object arg; public bool hasArg;
		internal void Invoke(object[] eventArgs)
		{
			if (target == null) return;
			var ps = method.GetParameters();
			object[] a = ps.Length == 0 ? null : new[] { hasArg ? arg : eventArgs.Length > 0 ? eventArgs[0] : null };
			try { method.Invoke(target, a); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}
	}

	public abstract class UnityEventBase
	{
		internal List<PersistentCall> persistent = new List<PersistentCall>();
		protected readonly List<Delegate> listeners = new List<Delegate>();
		internal void AddPersistent(PersistentCall c) => persistent.Add(c);
		internal UnityEventBase CloneWith(Func<Object, Object> remap)
		{
			var n = (UnityEventBase)Activator.CreateInstance(GetType());
			n.persistent = persistent.Select(p => new PersistentCall { target = remap(p.target), method = p.method, arg = p.arg is Object o ? remap(o) : p.arg, hasArg = p.hasArg }).ToList();
			return n;
		}
		protected void InvokeAll(params object[] args)
		{
			foreach (var p in persistent.ToList()) p.Invoke(args);
			foreach (var d in listeners.ToList())
			{
				try { d.DynamicInvoke(args); }
				catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			}
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction a) => listeners.Add(a);
		public void RemoveListener(UnityAction a) => listeners.Remove(a);
		public void Invoke() => InvokeAll();
	}
	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		/// <summary>
		/// Only Invoke is offered here: this stub has no AddListener or RemoveListener for
		/// UnityAction&lt;T0&gt;, which Unity's UnityEvent&lt;T0&gt; provides.
		/// </summary>
		public void Invoke(T0 v) => InvokeAll(v);
	}
}
