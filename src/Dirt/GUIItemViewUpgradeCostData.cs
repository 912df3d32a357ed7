/*
 * Exposes an upgrade cost entry's item, that item's quality and the count needed, for binding.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIItemViewUpgradeCostData: GUIItemView
	{
		public UpgradeCostData costData
		{ get { return GetItem<UpgradeCostData>(); } }

		public InventoryItemInfo upgradeItem
		{ get { return costData.item; } }

		public ItemQuality quiality
		{ get { return upgradeItem.quality; } }

		public int count
		{ get { return costData.count; } }

	}
}
