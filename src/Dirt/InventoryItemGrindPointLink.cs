/*
 * Links an item to a grind point that rewards it, available only once that grind point's level is
 * completed.
 */
namespace Vellatix.Dirt
{
   public class InventoryItemGrindPointLink : InventoryItemPlayableLink
   {
      public readonly GrindPointInfo pointInfo;

      public InventoryItemGrindPointLink(InventoryItemInfo info, GrindPointInfo pointInfo) : base(info, pointInfo)
      {
         this.pointInfo = pointInfo;
      }

      public override bool linkAvailable {
         get { return pointInfo.levelInfo.IsCompleted(); }
      }
   }
}
