/*
 * Shows an upgradable item's required upgrade items, the player's slots and whether an upgrade is
 * possible. The entry is cached on each item update, and entry-based values read that cache.
 * G_Upgrade first sends the player to find missing items, then checks eligibility, then invokes
 * the configured release messages.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIItemViewUpgradable : GUIDBItemView
	{
		IUpgradableEntry _upgradableEntry;

		[SerializeField, MessageDelegateSettings]
		MessageDelegate[] _releaseMessages;

		public IUpgradable info
		{
			get
			{
				return GetItem<IUpgradable>();
			}
		}

		public IUpgradableEntry entry
		{
			get
			{
				return _upgradableEntry;
			}
		}

		public bool upgraded
		{
			get
			{
				return entry.upgraded;
			}
		}

		public UpgradeCostData[] upgradeItems
		{
			get
			{
				return info.upgradeItems;
			}
		}

		public UpgradeSlotEntry[] upgradeSlots
		{
			get
			{
				return entry.slots;
			}
		}

		public UpgradeCostData mainUpgradeItem
		{
			get
			{
				// Throws IndexOutOfRangeException when there are no upgrade items.
				return upgradeItems[0];
			}
		}

		public UpgradeSlotEntry mainUpgradeSlot
		{
			get
			{
				return upgradeSlots[0];
			}
		}

		public bool canUpgrade
		{
			get
			{
				return info.CanUpgrade();
			}
		}

		public bool canUpgradeSlots
		{
			get
			{
				return info.CanUpgradeAnySlot();
			}
		}

		public bool canUpgradeSelfOrSlots
		{
			get
			{
				// True if any slot can be upgraded, or if the item itself can upgrade and its
				// required items are already upgraded.
				return canUpgradeSlots || (canUpgrade && requiredItemsUpgraded);
			}
		}

		public bool requiredItemsUpgraded
		{
			get
			{
				return info.IsRequiredItemsUpgraded();
			}
		}

		public bool canUseUpgrade
		{
			get
			{
				return canUpgrade && requiredItemsUpgraded;
			}
		}
		
		public bool hasSlotsForFarming
		{
			get
			{
				return info.HasSlotsForFarming();
			}
		}

		public int requiredUpgradeItemsCount
		{
			get
			{
				// The total needed across every upgrade cost, taken from the item definition
				// rather than the entry.
				return info.upgradeItems.Sum(d => d.count);
			}
		}

		public int haveUpgradeItemsCount
		{
			get
			{
				// Sums what every slot already holds, up to its own need.
				return entry.slots.Sum(e => Mathf.Min(e.inventoryItemEntry.count, e.targetCount));
			}
		}

		public int upgradeItemsLeft
		{
			get
			{
				// For example, costs of 6 and 4 need 10. Slots holding 8 of 6 and 1 of 4 count as
				// 6 plus 1, which is 7, leaving 3. The result never goes below 0.
				return Mathf.Max(0, requiredUpgradeItemsCount - haveUpgradeItemsCount);
			}
		}

		protected override void OnUpdateItem()
		{
			_upgradableEntry = info.GetEntry();
		}

		public void G_Upgrade()
		{
			// Missing items take priority over the eligibility check, so the player is sent to the
			// inventory links first.
			if(upgradeItemsLeft > 0)
			{
				ShowInvenotoryLinks();
			}
			else if(!canUseUpgrade)
			{
				Debug.LogWarning("Cant upgrade " + item, dbItem);
			}
			else
			{
				Release();
			}
		}

		public void ShowInvenotoryLinks()
		{
			// Prefers the first slot lacking inventory and otherwise falls back to the first slot.
			// Having no slots at all only logs a warning.
			var slot = upgradeSlots.FirstOrDefault(s => !s.hasEnoughtInventoryCount) ?? upgradeSlots.FirstOrDefault();

			if(slot == null)
			{
				Debug.LogWarning("No slots");
				return;
			}

			GUIGame.ShowInventoryItemLinks(slot);
		}

		void Release()
		{
			_releaseMessages.Invoke();
		}
	}
}
