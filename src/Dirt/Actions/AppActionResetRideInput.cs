/*
 * Sets the given setting back to the default ride input from the current build's input mode.
 */
using Vellatix.Ride;
using UnityEngine;

namespace Vellatix.Dirt.Actions
{
	public class AppActionResetRideInput : AppAction
	{
		public AppSettingInfo settingInfo;
		
		protected override void OnStartAction()
		{ 
			var buildInfo = App.instance.buildInfo;
			settingInfo.item = buildInfo.inputMode.defaultRideInput;
		}
	}
}
