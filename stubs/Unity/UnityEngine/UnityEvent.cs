// Stands in for the Unity engine (UnityEngine.Events.UnityEvent, UnityAction).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

	// A call set in the asset: a method without arguments on the target, found by name.
	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string method;
	}

	[Serializable]
	public class UnityEvent
	{
		public List<PersistentCall> calls = new List<PersistentCall>();
		[NonSerialized]
		List<UnityAction> _listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { _listeners.Add(call); }
		public void RemoveListener(UnityAction call) { _listeners.Remove(call); }
		public void RemoveAllListeners() { _listeners.Clear(); }
		public int GetPersistentEventCount() { return calls.Count; }

		public void Invoke()
		{
			foreach (var call in calls)
				if (call.target)
					Engine.CallByName(call.target, call.method);
			foreach (var listener in _listeners.ToArray())
				listener();
		}
	}
}
