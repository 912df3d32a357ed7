using System.Collections;
using System.Collections.Generic;
using Vellatix.Composition;
using Vellatix.Server;
using UnityEngine;

namespace Vellatix.Dirt.Actions
{
	//Branch between other links. Is able to startAction OR checkStartAction other action
	public abstract class AppActionLinkBase : AppActionCoroutine
	{
		public bool silent;

		protected override IEnumerator C_Action()
		{
			var action = GetLink();
			// A missing link logs a warning and still ends quietly without calling OnLinkFinish.
			if (action == null)
			{
				DebuggableUtils.LogWarning(this, "No link action");
				yield break;
			}
			
			//cancel if link cannot be started
			if (!action.canStart)
				yield break;
			
			//if link can execute interactive start and execute then
			if (action.CheckStart(!silent))
			{
				action.ForseStart();
				//wait while link action runs
				while (action.executed)
					yield return 0;
			}
			
			//notify about execution finish
			OnLinkFinish();
		}

		/// <summary>
		/// Hook for subclasses; runs after the link finished or was declined.
		/// </summary>
		protected virtual void OnLinkFinish()
		{
			
		}

		public abstract AppAction GetLink();

	}
}
