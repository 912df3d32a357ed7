/*
 * Wraps another app action so it runs only while its tutorial usage counter allows, then records
 * one use and syncs it. Init fetches the counter entry from the Tutorial module.
 */
using System.Collections;
using System.Collections.Generic;
using Vellatix.Json;
using Vellatix.Server;
using UnityEngine;

namespace Vellatix.Dirt.Actions
{
	public class TutorialAction : AppActionCoroutine
	{
		public TutorialActionInfo actionInfo;
		public AppAction targetAction;
		public bool dontSave;

		private TutorialActionEntry _actionEntry;

		protected override void Init()
		{
			_actionEntry = AppModules.GetInstance<Tutorial>().GetActionEntry(actionInfo);
		}

		public bool hasInvocationsCount { get { return _actionEntry.canUse; } }

		public override bool canStart { get { return hasInvocationsCount && targetAction.canStart; } }

		protected override IEnumerator C_Action()
		{
			targetAction.StartAction();
			// Yields one frame at a time for as long as targetAction.executed stays true.
			while (targetAction.executed)
			{
				yield return 0;
			}

			// The use is counted only after the wait above ends, and never when dontSave is set.
			if (!dontSave)
			{
				_actionEntry.currentUsageCount++;
				AppModules.GetInstance<Tutorial>().SyncTutorialActions();
			}
		}
	}
}
