/*
 * Starts one action chosen by the type of the current ride's level. The first entry whose type the
 * level info converts to wins, so more specific types must come first. If the ride is not a
 * BaseRideNetwork, has no level, or matches no entry, the default action runs when one is set. It
 * counts as executing while any of its actions is executing.
 */
using System;
using Vellatix;
using Vellatix.Json;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class RideActionByLevelType : AppAction
	{
		[Serializable]
		public class RideTypeAction
		{
			public AppAction action;
			[SerializedType(typeof(IPlayableInfo))]
			public string typeName;
		}

		public RideTypeAction[] actionsData;
		public AppAction defaultAction;

		public override bool executed
		{
			get { return actionsData.Any(a => a.action.executed) || (defaultAction != null && defaultAction.executed); }
		}

		protected override void OnStartAction()
		{
			var baseRide = Ride.instance as BaseRideNetwork;

			if (baseRide == null)
			{
				InvokeDefaultAction();
				return;
			}

			var playableEntry = baseRide.levelEntry;

			if (playableEntry == null)
			{
				this.LogError("No level");
				InvokeDefaultAction();
				return;
			}

			var info = playableEntry.info;

			foreach (var actionData in actionsData)
			{
				var type = actionData.typeName.DeserializeType();

				if (info.GetType().CanConvert(type))
				{
					actionData.action.StartAction();
					return;
				}
			}
			
			InvokeDefaultAction();
		}

		private void InvokeDefaultAction()
		{
			this.Log("Invoke default action");

			if (defaultAction != null)
			{
				defaultAction.StartAction();
			}
		}
	}
}
