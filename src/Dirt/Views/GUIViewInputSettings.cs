/*
 * View exposing the build's platform input mode and its ride input modes.
 */
using UnityEngine;

namespace Vellatix.Dirt.Views
{
	public class GUIViewInputSettings : GUIView
	{
		public PlatformInputModeInfo inputMode
		{
			get
			{
				return App.instance.buildInfo.inputMode;
			}
		}

		public RideInputModeInfo[] rideInputs
		{
			get
			{
				return inputMode.rideInputModes;
			}
		}
	}
}
