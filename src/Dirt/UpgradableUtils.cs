/*
 * Extension helpers that answer upgrade questions for IUpgradable items and their entries: whether
 * an upgrade is free, done, possible or farmable. They also build the per-cost slots and start
 * upgrades through ProfileInventory. Most answers read the item's entry through GetEntry, so they
 * reflect the current profile state.
 */
using System.Linq;

namespace Vellatix.Dirt
{
   public static class UpgradableUtils
   {
      public static bool IsFreeUpgrade(this IUpgradable target)
      {
         // Free needs a free price and either no cost items or costs summing to zero; e.g. two
         // items with count 0 make a free upgrade.
         return target.IsFreePrice() && (target.upgradeItems.Length == 0 || target.upgradeItems.Sum(i => i.count) == 0);
      }

      public static bool IsUpgraded(this IUpgradable target)
      {
         return target.GetEntry().upgraded;
      }

      public static bool IsNonUpgraded(this IUpgradable item)
      {
         return !item.IsUpgraded();
      }

      public static bool IsRequiredItemsUpgraded(this IUpgradable item)
      {
         // True when there are no required upgrades.
         return item.requiredUpgrades.All(IsUpgraded);
      }

      public static bool CanUpgrade(this IUpgradable item)
      {
         return item.GetEntry().CanUpgrade();
      }

      public static bool CanUpgrade(this IUpgradableEntry entry)
      {
         // Install mode needs every slot already installed; otherwise every slot only needs enough
         // inventory.
         if (entry.info.installMode)
         {
            return entry.slots.All(s => s.installed);
         }
         else
         {
            return entry.slots.All(s => s.hasEnoughtInventoryCount);
         }
      }

      public static bool CanUpgradeAnySlot(this IUpgradable item)
      {
         // Single-slot installs apply only to install-mode items.
         return item.installMode && item.GetEntry().slots.Any(s => s.canInstall);
      }

      public static bool HasSlotsForFarming(this IUpgradable item)
      {
         return item.GetEntry().slots.Any(CanFarming);
      }

      public static System.Collections.Generic.IEnumerable<T> GetAvailableFarmLinks<T>(this UpgradeSlotEntry slot) where T : InventoryItemLink
      {
         // Slots that are already satisfied or installed need no farming, so they get no links.
         if (slot.hasEnoughtInventoryCount || slot.installed) return ArrayUtils.EmptyArray<T>();
         var src = slot.inventoryItemEntry.links.SelectOfType<T>();
         // Keeps only links that currently yield the item and whose lock source is unlocked.
         return src.Where(l => l.linkAvailable && l.lockSource.IsUnlocked());
      }

      public static bool CanFarming(this UpgradeSlotEntry slot)
      {
         // Farming here means an open link that leads to a grind point.
         return slot.GetAvailableFarmLinks<InventoryItemPlayableLink>().Any(l => l.linkItem is GrindPointInfo);
      }

      public static UnityEngine.Coroutine UpgradeItem(this IUpgradable item)
      {
         var inv = AppModules.GetInstance<ProfileInventory>();
         var itemEntry = item.GetEntry();
         // Logs and returns null when the item is already upgraded or cannot be upgraded;
         // otherwise it requests the upgrade with a loading screen.
         if (itemEntry.upgraded)
         {
            UnityEngine.Debug.Log("Already upgraded: " + item.name);
            return null;
         }

         if (!item.CanUpgrade())
         {
            UnityEngine.Debug.LogWarning("Cant upgrade: " + item.name);
            return null;
         }

         return inv.UpgradeItem(item, true);
      }

      public static UpgradeSlotEntry[] CreateSlots(this IUpgradable item)
      {
         var inventory = AppModules.GetInstance<ProfileInventory>();
         // The counter increments once per cost item, so slots are numbered 0, 1, 2 in the order
         // of upgradeItems, which is what GetSlotEntry indexes by.
         var slotIndex = 0;
         return ArrayUtils.SelectArray(item.upgradeItems, i => 
         {
            var res = new UpgradeSlotEntry(new UpgradeSlotItem(item, slotIndex++, i.item, i.count), inventory.GetInventoryItemEntry(i.item));
            return res;
         });
      }

      public static UpgradeSlotEntry GetSlotEntry(this IUpgradable item, UpgradeSlotItem slot)
      {
         return item.GetEntry().GetSlotEntry(slot);
      }

      public static UpgradeSlotEntry GetSlotEntry(this IUpgradableEntry entry, UpgradeSlotItem slot)
      {
         // The slot index equals the slot's position in the array built by CreateSlots.
         return entry.slots[slot.slotIndex];
      }

      public static int GetDefaultLevel(this System.Collections.Generic.IEnumerable<IUpgradableEntry> items)
      {
         return GetDefaultLevel(items.Select(e => e.info));
      }

      public static int GetDefaultLevel(this System.Collections.Generic.IEnumerable<IUpgradable> items)
      {
         // Returns the level just after the last free item; e.g. if items 0 and 1 are free and
         // item 2 is not, the last free index is 1 and the result is 2.
         return items.LastIndexOf(IsFreeUpgrade) + 1;
      }
   }
}
