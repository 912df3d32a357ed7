/*
 * Links an inventory item to a bike point level that rewards it, offered only while that level is
 * uncompleted.
 */
namespace Vellatix.Dirt
{
   public class InventoryItemBikePointLevelLink : InventoryItemPlayableLink
   {
      public readonly BikePointLevelInfo levelInfo;

      public InventoryItemBikePointLevelLink(InventoryItemInfo info, BikePointLevelInfo levelInfo) : base(info, levelInfo)
      {
         this.levelInfo = levelInfo;
      }

      public override bool linkAvailable {
         get { return levelInfo.IsUncompleted(); }
      }
   }
}
