// Stands in for the Unity engine (UnityEngine.Events.UnityEvent, UnityAction).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

	// Which argument a call set in the asset passes: none (Void; EventDefined, the event's own, is none for UnityEvent) or its own of that kind.
	public enum PersistentListenerMode { EventDefined, Void, Object, Int, Float, String, Bool }

	[Serializable]
	public class ArgumentCache
	{
		public Object objectArgument;
		public int intArgument;
		public float floatArgument;
		public string stringArgument;
		public bool boolArgument;
	}

	// A call set in the asset: a method on the target, found by name, given the argument of its mode.
	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string method;
		public PersistentListenerMode mode = PersistentListenerMode.Void;
		public ArgumentCache arguments = new ArgumentCache();

		internal object[] Arguments()
		{
			switch (mode)
			{
				case PersistentListenerMode.Object: return new object[] { arguments.objectArgument };
				case PersistentListenerMode.Int: return new object[] { arguments.intArgument };
				case PersistentListenerMode.Float: return new object[] { arguments.floatArgument };
				case PersistentListenerMode.String: return new object[] { arguments.stringArgument };
				case PersistentListenerMode.Bool: return new object[] { arguments.boolArgument };
				default: return new object[0];
			}
		}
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
					Engine.CallByName(call.target, call.method, call.Arguments());
			foreach (var listener in _listeners.ToArray())
				listener();
		}
	}
}
