/*
 * Base for links to playable content: the playable doubles as the linked database item, its entry
 * supplies the lock, and its module opens it.
 */
namespace Vellatix.Dirt
{
   public abstract class InventoryItemPlayableLink : InventoryItemLink
   {
      private readonly IPlayableInfo _playable;

      protected InventoryItemPlayableLink(InventoryItemInfo info, IPlayableInfo playable) : base(info)
      {
         _playable = playable;
      }

      public override DBItem linkItem {
         // The playable must also be a DBItem, or this cast throws.
         get { return (DBItem)_playable; }
      }

      public override bool linkAvailable {
         get { return true; }
      }

      public override ILockable lockSource {
         get { return _playable.GetEntry().lockSource; }
      }

      public override void OpenLink()
      {
         var module = _playable.GetModule();
         module.OpenLink(_playable);
      }
   }
}
