/*
 * An inventory item tied to one specific database item, its target.
 */
namespace Vellatix.Dirt
{
   public class UniqueInventoryItemInfo : InventoryItemInfo
   {
      [NotNullField, DBItemMetaField]
      public DBItem target;
   }
}
