/*
 * Runs a coroutine supplied by the subclass as an action, and executed reads true from start until
 * that routine finishes.
 */
using System.Collections;
using Vellatix.Composition;
using Vellatix.Server;
using UnityEngine;

namespace Vellatix.Dirt.Actions
{
	//Action that uses coroutine and expose coroutine interface 
	public abstract class AppActionCoroutine : AppAction
	{
		bool _executed;
		
		public override bool executed {get {return _executed;}}

		protected override void OnStartAction()
		{ 
			// Stopping first means a restart drops the previous run; its reset of _executed is
			// skipped, but the new run sets it to true again.
			StopAllCoroutines();
			StartCoroutine(C_Execute());
		}

		protected IEnumerator C_Execute()
		{
			_executed = true;
			IEnumerator actionRoutine = C_Action();
			while (actionRoutine.MoveNext())
				yield return actionRoutine.Current;
			DebuggableUtils.LogFormat(this, "End action {0}/{1}", info.name, path);
			
			_executed = false;
		}

		protected abstract IEnumerator C_Action();
	}
}
