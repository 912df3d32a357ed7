/*
 * Starts every child action whose condition is active, then stays executed until each started
 * child has finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Vellatix.Dirt.Actions
{
	//composite action that starts child actions according filters
	public class AppActionTable : AppActionCoroutine
	{
		[Serializable]
		public class AppActionElement
		{
			/// <summary>
			/// Flips the bool read from property: a value of true with inverse set gives active
			/// false, so a child can be made to run when the value is false.
			/// </summary>
			public bool inverse;
			[PropertyDelegateSettings(typeof(object), typeof(bool))]
			public PropertyDelegate property;
			public AppAction action;
			public bool active {get {return PropertyDelegateUtils.Get<bool>(property) ^ inverse;}}
		}
		
		public AppActionElement[] elements;
		List<AppAction> _executedActions = new List<AppAction>();
		

		/// <summary>
		/// Each delegate is initialized here, before active reads it in C_Action.
		/// </summary>
		protected override void Init()
		{
			ArrayUtils.ForEach(elements, e => e.property.Initialize<bool>());
		}

		protected override IEnumerator C_Action()
		{
			//execute child actions
			_executedActions.Clear();
			// All active children are started before any waiting, so they run side by side; the
			// later wait in list order ends only once each of them has finished.
			foreach (var e in elements)
			{
				if (e.active)
				{
					_executedActions.Add(e.action);
					e.action.StartAction();
				}
			}
			
			//wait unitl executed actions end work
			foreach (var a in _executedActions)
				while (a.executed)
					yield return 0;
		}
	}
}
