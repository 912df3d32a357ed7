// Stands in for the Unity engine (UnityEngine.Coroutine, YieldInstruction, WaitFor*, WaitUntil/While, CustomYieldInstruction, AsyncOperation, ResourceRequest).
using System;
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour _owner;
		internal IEnumerator _routine;
		internal string _methodName;
		internal bool _done;
		// What the coroutine waits for: see Engine.Step.
		internal Engine.Wait _wait;
		internal object _waitFor;
		internal float _until;
		internal int _frame;

		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float _seconds;

		public WaitForSeconds(float seconds) { _seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		float _until;

		public WaitForSecondsRealtime(float time) { _until = Time.realtimeSinceStartup + time; }
		public override bool keepWaiting { get { return Time.realtimeSinceStartup < _until; } }
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> _predicate;

		public WaitUntil(Func<bool> predicate) { _predicate = predicate; }
		public override bool keepWaiting { get { return !_predicate(); } }
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> _predicate;

		public WaitWhile(Func<bool> predicate) { _predicate = predicate; }
		public override bool keepWaiting { get { return _predicate(); } }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool _isDone;
		internal float _progress;
		bool _allowSceneActivation = true;

		public bool isDone { get { return _isDone; } }
		public float progress { get { return _isDone ? 1f : _progress; } }
		public int priority { get; set; }

		public bool allowSceneActivation
		{
			get { return _allowSceneActivation; }
			set { _allowSceneActivation = value; }
		}

		/// <summary>
		/// In this stub, a handler added after Complete has run is never called. Unity calls a
		/// handler added after the operation has finished right away.
		/// </summary>
		public event Action<AsyncOperation> completed;

		internal void Complete()
		{
			_isDone = true;
			_progress = 1f;
			try
			{
				completed?.Invoke(this);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}

	public class ResourceRequest : AsyncOperation
	{
		internal Object _asset;

		public Object asset { get { return _asset; } }
	}
}
