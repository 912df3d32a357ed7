/*
 * Shows one upgrade slot: the item it needs, how many are needed, and how many the inventory
 * holds. G_Upgrade either opens links for getting more of the item or, when enough is held, fires
 * the inspector-set release messages.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIItemViewUpgradeSlotData: GUIItemView
	{
		ProfileInventory 			_inventory;
		
		/// <summary>
		/// Messages set in the inspector and invoked by Release.
		/// </summary>
		[SerializeField]
		[MessageDelegateSettings]
		MessageDelegate[]	_releaseMessages;
		
		public UpgradeSlotEntry slotEntry
		{ get { return GetItem<UpgradeSlotEntry>(); } }
		
		public IUpgradable target
		{ get { return slotEntry.target; } }

		public InventoryItemInfo inventoryItem
		{ get { return slotEntry.inventoryItem; } }
		
		public InventoryItemInfo upgradeItem
		{ get { return inventoryItem; } }

		public ItemQuality quality
		{ get { return inventoryItem.quality; } }
		
		public RewardItemType upgradeItemType
		{ get { return upgradeItem.type; } }
		
		public int reqairedCount
		{ get { return slotEntry.targetCount; } }
		
		/// <summary>
		/// True for a required count of 2 or more.
		/// </summary>
		public bool reqairedMany
		{ get { return reqairedCount > 1; } }

		public int inventoryCount
		{ get {
				return slotEntry.inventoryItemEntry.count;
			} }
		public bool canFarming
		{ get {
				return UpgradableUtils.CanFarming(slotEntry);
			} }
		
		protected override void OnShow()
		{
			_inventory = AppModules.GetInstance<ProfileInventory>();
		}
		
		public void G_Upgrade()
		{
			// For example, with 2 held and 3 required the player is shown the item links, while at
			// 3 held the release messages run.
			if(inventoryCount < reqairedCount)
			{
				ShowInventoryLinks();
			}
			else
			{
				Release();
			}
		}

        public void ShowInventoryLinks()
        {
            GUIGame.ShowInventoryItemLinks(slotEntry);
        }
        
        private void Release()
		{
			MessageDelegateUtils.Invoke(_releaseMessages);
		}
	}
}
