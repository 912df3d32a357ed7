/*
 * Database item for a ride input mode with Title and Description texts and an autoTorque flag.
 */
using Vellatix.UI;

namespace Vellatix.Dirt {
	[DBText("Title"), DBText("Description")]
	public class RideInputModeInfo : DBItem {
		public bool autoTorque;
	}
}
