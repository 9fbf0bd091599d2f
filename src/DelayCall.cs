using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Calls a callback once after a delay in game time, from a hidden object that survives scene loads,
/// so the call still happens when its caller has been destroyed meanwhile.
/// </summary>
public class DelayCall : MonoBehaviour
{
	class Call
	{
		public Action<object> callback;
		public object param;
		public float time;
	}

	static DelayCall _runner;
	static List<Call> _calls = new List<Call>();

	public static void call(Action<object> callback, float delay, object param = null)
	{
		if (_runner == null)
		{
			GameObject go = new GameObject("DelayCall");
			DontDestroyOnLoad(go);
			_runner = go.AddComponent<DelayCall>();
			_calls.Clear();
		}
		Call c = new Call();
		c.callback = callback;
		c.param = param;
		c.time = Time.time + delay;
		_calls.Add(c);
	}

	void Update()
	{
		List<Call> due = _calls.FindAll(c => c.time <= Time.time);
		foreach (Call c in due)
		{
			_calls.Remove(c);
			try
			{
				c.callback(c.param);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}
}
