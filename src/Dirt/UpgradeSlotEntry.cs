/*
 * Runtime state of one upgrade slot. It pairs the slot definition with the player's inventory
 * entry for the required item, to tell whether enough is held and whether the slot can be
 * installed.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
   public class UpgradeSlotEntry : UniqueItemEntry<UpgradeSlotItem>
   {
      public readonly InventoryItemEntry inventoryItemEntry;

      public UpgradeSlotEntry(UpgradeSlotItem info, InventoryItemEntry inventoryItemEntry) : base(info)
      {
         this.inventoryItemEntry = inventoryItemEntry;
      }

      public IUpgradable target {
         get { return info.target; }
      }

      public InventoryItemInfo inventoryItem {
         get { return info.inventoryItem; }
      }

      public int targetCount {
         get { return info.targetCount; }
      }

      public bool canInstall {
         get { return !installed && hasEnoughtInventoryCount; }
      }

      /// <summary>
      /// The base value is false, so canInstall here equals hasEnoughtInventoryCount.
      /// </summary>
      public virtual bool installed {
         get { return false; }
      }

      public bool hasEnoughtInventoryCount {
         // e.g. holding 3 against a target of 3 counts as enough.
         get { return inventoryItemEntry.count >= targetCount; }
      }
   }
}
