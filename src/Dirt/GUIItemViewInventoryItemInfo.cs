/*
 * Wraps an inventory item with its quality and profile count. For unique items, it also exposes
 * the DB item they point to.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIItemViewInventoryItemInfo: GUIDBItemView
	{
		public InventoryItemInfo inventoryItem
		{ get { return GetItem<InventoryItemInfo>(); } }

		public InventoryItemEntry inventoryItemEntry
		{ get { return AppModules.GetInstance<ProfileInventory>().GetInventoryItemEntry(inventoryItem); } }

		public ItemQuality quiality
		{ get { return inventoryItem.quality; } }

		public int count
		{ get { return inventoryItemEntry.count; } }

		/// <summary>
		/// The type test comes first, so targetItem is read only when the item is a
		/// UniqueInventoryItemInfo.
		/// </summary>
		public bool hasTargetItem
		{ get { return (item is UniqueInventoryItemInfo) && targetItem != null; } }

		public DBItem targetItem
		{ get { return GetItem<UniqueInventoryItemInfo>().target; } }

		/// <summary>
		/// Items without a limit never report reaching it.
		/// </summary>
		public bool reachedLimit
		{ get { return inventoryItem.hasLimit && inventoryItemEntry.totalCount >= inventoryItem.gameRequiredCount; } }
	}
}
