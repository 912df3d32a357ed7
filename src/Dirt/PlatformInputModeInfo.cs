/*
 * Database item holding a default ride input mode and a list of ride input modes.
 */
namespace Vellatix.Dirt {
	public class PlatformInputModeInfo : DBItem {
		[NotNullField]
		public RideInputModeInfo defaultRideInput;
		[NotNullField]
		public RideInputModeInfo[] rideInputModes;
	}
}
