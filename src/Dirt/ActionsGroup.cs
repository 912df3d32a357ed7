/*
 * Runs every AppAction found on this object's child transforms as one action. All children are
 * started together in name order, and the group reports itself executed until each child has
 * finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Vellatix.Dirt
{
	public class ActionsGroup : AppAction
	{
		bool _executed;
		AppAction[] _actions;

		public override bool executed
		{
			get { return _executed; }
		}

		protected override void Init()
		{
			_actions = transform.GetChildren()
				.SelectNotNull(t => t.GetComponent<AppAction>())
				.ToArraySorted(a => a.name);
		}

		protected override void OnStartAction()
		{
			this.RestartCoroutine(C_Execute);
		}

		IEnumerator C_Execute()
		{
			_executed = true;

			foreach (AppAction action in _actions)
				action.StartAction();

			foreach (AppAction action in _actions)
			{
				// Children are awaited one after another, so the group stays executed until the
				// slowest child finishes.
				while (action.executed)
					yield return null;
			}

			_executed = false;
		}
	}
}
