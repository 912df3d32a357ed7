/*
 * Links an item to a storyline level that rewards it, offered only while that level is
 * uncompleted.
 */
namespace Vellatix.Dirt
{
   public class InventoryItemStorylineLevelLink : InventoryItemPlayableLink
   {
      public readonly StorylineLevelInfo levelInfo;

      public InventoryItemStorylineLevelLink(InventoryItemInfo info, StorylineLevelInfo levelInfo)
         : base(info, levelInfo)
      {
         this.levelInfo = levelInfo;
      }

      public override bool linkAvailable {
         get { return levelInfo.IsUncompleted(); }
      }
   }
}
