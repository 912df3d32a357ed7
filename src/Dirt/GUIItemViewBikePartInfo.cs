/*
 * Wraps a bike part item and links it to its profile entry, slots, required upgrades and the bike
 * upgrade at the same index.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIItemViewBikePartInfo: GUIDBItemView
	{
		public BikePartInfo bikePart
		{ get { return GetItem<BikePartInfo>(); } }
			
		public BikeInfo bikeInfo
		{ get { return bikePart.bike; } }
		
		/// <summary>
		/// The part is locked while its index is past the index of the profile's current upgrade.
		/// For example, part 3 stays locked at upgrade 2.
		/// </summary>
		public bool locked { get { return bikePart.index > BikeInfoUtils.GetProfileUprade(bikePart.bike).index; } }

		public BikePartEntry bikePartEntry
		{ get { return AppModules.GetInstance<ProfileBikes>().GetBikePartEntry(bikePart); } }
	
		public BikePartSlotEntry[] bikePartSlots
		{ get { return bikePartEntry.slots; } }
		
		public BikePartRequiredUpgrade[] requiredUpgrades
		{ get { return bikePartEntry.requiredUpgrades; } }

		public BikeUpgradeInfo upgradeInfo
		{ get { return BikeInfoUtils.GetUpgrades(bikeInfo)[bikePart.index]; } }
	}
}
