/*
 * Keeps the ride input setting valid for the current platform: an unset choice, or one not listed
 * in the platform build's ride input modes, is reset to the build's default.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class AppRideInputSetting : AppSetting
	{
		BuildInfo _buildInfo;

		protected override void Init()
		{
			_buildInfo = App.FindBuild(App.FindCurrentPlatform());
		}

		protected override void OnUpdateSetting()
		{
			DBItem item = info.item;

			PlatformInputModeInfo inputMode = _buildInfo.inputMode;

			if (item == null || !inputMode.rideInputModes.Contains(item))
			{
				Debug.Log("Reset input mode: " + inputMode.defaultRideInput);
				info.item = inputMode.defaultRideInput;
			}
		}
	}
}
