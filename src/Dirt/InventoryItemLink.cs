/*
 * Abstract source for obtaining an item: the target database item, whether it currently yields the
 * item, what gates it, and how to open it.
 */
namespace Vellatix.Dirt
{
   public abstract class InventoryItemLink
   {
      public readonly InventoryItemInfo info;
      public abstract DBItem linkItem { get; }
      public abstract bool linkAvailable { get; }
      public abstract ILockable lockSource { get; }
      public abstract void OpenLink();

      protected InventoryItemLink(InventoryItemInfo info)
      {
         this.info = info;
      }
   }
}
