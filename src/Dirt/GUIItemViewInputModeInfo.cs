/*
 * Exposes whether the bound ride input mode uses automatic torque.
 */
namespace Vellatix.Dirt
{
	public class GUIItemViewInputModeInfo : GUIDBItemView
	{
		public RideInputModeInfo info { get { return GetItem<RideInputModeInfo>(); } }
		
		public bool autoTorque { get { return info.autoTorque; } }
	}
}
