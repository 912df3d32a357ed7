/*
 * Stays executed until another action, looked up by its info, is no longer executed; finishes at
 * once if that action is idle.
 */
using System.Collections;
using Vellatix.Composition;
using UnityEngine;

namespace Vellatix.Dirt.Actions
{
	public class AppActionWaitForOther : AppActionCoroutine
	{
		public AppActionInfo targetActionInfo;

		protected override IEnumerator C_Action()
		{
			var targetAction = AppModules.GetInstance<AppActions>().GetAction(targetActionInfo);
			while (targetAction.executed)
				yield return 0;
		}
	}
}
