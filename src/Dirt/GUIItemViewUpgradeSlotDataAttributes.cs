/*
 * Asks ProfileBikes for the attribute values and bike power that the slot's info contributes, and
 * fetches them again on every read.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIItemViewUpgradeSlotDataAttributes: GUIItemView
	{
		public UpgradeSlotEntry slotEntry
		{ get { return GetItem<UpgradeSlotEntry>(); } }

		public ProfileBikes.BikeSlotAttributeData[] attributes
		{ get { return AppModules.GetInstance<ProfileBikes>().GetSlotAttributes(slotEntry.info); } }

		public int bikePower
		{ get { return AppModules.GetInstance<ProfileBikes>().GetSlotBikePower(slotEntry.info); } }
	}
}
