/*
 * Stays executed for delay seconds, or until the end of the current frame when delay is zero or
 * negative; starting it again restarts the wait.
 */
using System.Collections;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class AppActionDelay : AppAction
	{
		public float delay;

		public override bool executed {get {return _executed;}}

		bool _executed;

		protected override void OnStartAction()
		{ 
			MonoBehaviourUtils.RestartCoroutine(this, C_Execute);
		}

		IEnumerator C_Execute()
		{
			_executed = true;
			if (delay > 0)
				yield return new WaitForSeconds(delay);
			else
				yield return new WaitForEndOfFrame();
			_executed = false;
		}
	}
}
