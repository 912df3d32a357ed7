/*
 * Forwards start, canStart and executed to another action looked up by its info, so one action can
 * stand in for another.
 */
using Vellatix.Composition;
using Vellatix.Ride;
using UnityEngine;

namespace Vellatix.Dirt.Actions
{
	public class AppActionLink : AppAction
	{
		public AppActionInfo targetActionInfo;
		public bool silent;
		
		public AppActionRoot targetAction
		{ 
			get
			{
				// Looked up on first use and cached; a null result is looked up again on each
				// access.
				if (_action == null)
					_action = AppModules.GetInstance<AppActions>().GetAction(targetActionInfo);
				return _action;
			}
		}

		AppActionRoot _action;
		public override bool executed {get {return targetAction.executed;}}

		public override bool canStart {get {return targetAction.canStart;}}

		protected override void OnStartAction()
		{ 
			targetAction.StartAction(silent, null);
		}
	}
}
