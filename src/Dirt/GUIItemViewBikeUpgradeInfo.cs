/*
 * Describes one step in a bike's upgrade chain: its neighbours, the item counts it needs and
 * holds, and whether it is the step to do next.
 */
using System.Linq;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIItemViewBikeUpgradeInfo: GUIDBItemView
	{
		public BikeUpgradeInfo bikeUpgrade
		{ get { return GetItem<BikeUpgradeInfo>(); } }

		public BikeInfo bikeInfo
		{ get { return bikeUpgrade.bike; } }

		public BikeUpgradeInfo prevUpgrade
		{ get { return bikeUpgrade.prev; } }
		
		public BikeUpgradeInfo nextUpgrade
		{ get { return bikeUpgrade.next; } }
		
		public IUpgradableEntry bikeUpgradeEntry
		{ get { return ((IUpgradable)bikeUpgrade).GetEntry(); } }
		
		public int index
		{ get { return bikeUpgrade.index; } }

		public int requiredUpgradeItemsCount
		{
			get { return bikeUpgrade.upgradeItems.Sum(d => d.count); }
		}
		
		public int haveUpgradeItemsCount
		{
			// Adds up the inventory count of the item in each slot of this upgrade's entry.
			get { return bikeUpgradeEntry.slots.Sum(e => e.inventoryItemEntry.count); }
		}
		
		public int upgradeItemsLeft
		{
			// Clamped at zero: 10 required and 12 held gives 0 rather than -2.
			get { return Mathf.Max(0, requiredUpgradeItemsCount - haveUpgradeItemsCount); }
		}
		
		public bool isCurrentUpgrade
		{
			// This step is current when it is not done, the bike itself is upgraded, and the
			// previous step is done or does not exist.
			get { return UpgradableUtils.IsNonUpgraded(bikeUpgrade) && UpgradableUtils.IsUpgraded(bikeInfo) && (prevUpgrade == null || UpgradableUtils.IsUpgraded(prevUpgrade)); }
		}
		
	}
}
