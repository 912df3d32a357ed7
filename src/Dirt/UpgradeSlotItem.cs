/*
 * Immutable definition of one upgrade slot: the upgradable it belongs to, its position, the
 * required item and count, and a name built from the target's name and the slot index.
 */
namespace Vellatix.Dirt
{
   public class UpgradeSlotItem : IUnique
   {
      public readonly IUpgradable target;
      public readonly int slotIndex;
      public readonly int targetCount;
      public readonly InventoryItemInfo inventoryItem;
      public readonly string name;

      public UpgradeSlotItem(IUpgradable target, int slotIndex, InventoryItemInfo inventoryItem, int targetCount)
      {
         this.target = target;
         this.slotIndex = slotIndex;
         this.inventoryItem = inventoryItem;
         this.targetCount = targetCount;
         this.name = GetName(target, slotIndex);
      }

      string IUnique.name {
         get { return name; }
      }

      public static string GetName(IUpgradable target, int slotIndex)
      {
         // e.g. target name frame with slot 2 gives frame@slot@2, which is unique as long as
         // target names are.
         return target.name + "@slot@" + slotIndex;
      }      
   }
}
