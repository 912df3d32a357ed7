/*
 * Adds a bike part slot's power, attributes, price and installed state to the upgrade slot view,
 * and installs materials through ProfileInventory.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIItemViewBikePartSlotEntry: GUIItemViewUpgradeSlotData
	{
		public BikePartSlotEntry bikePartSlotEntry
		{ get { return GetItem<BikePartSlotEntry>(); } }
		
		public int bikePower
		{ get { return bikePartSlotEntry.bikePower; } }
		
		public AttributeValueData[] attributes
		{ get { return bikePartSlotEntry.attributes; } }
		
		public PaymentData price
		{ get { return bikePartSlotEntry.price; } }
		
		public bool slotIsFull
		{ get { return bikePartSlotEntry.installed; } }

		/// <summary>
		/// Needs an empty slot and at least the required count in inventory. For example, 3 held
		/// against 3 required passes.
		/// </summary>
		public bool canUpgradeSlot
		{ get { return !slotIsFull && inventoryCount >= reqairedCount; } }
		
		public void InstallMaterials()
		{
			var inventory = AppModules.GetInstance<ProfileInventory>();
			inventory.InstallMaterial(bikePartSlotEntry);
		}
	}
}
