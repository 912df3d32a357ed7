/*
 * Links an inventory item to a market that can sell it. The link is available while some market
 * slot currently offers the item, it is gated by the menu element for the markets frame, and
 * opening it goes through GameMarket.
 */
using System.Linq;

namespace Vellatix.Dirt
{
   public class InventoryItemMarketLink : InventoryItemLink
   {
      public readonly MarketInfo marketInfo;

      public InventoryItemMarketLink(InventoryItemInfo info, MarketInfo marketInfo) : base(info)
      {
         this.marketInfo = marketInfo;
      }

      public override DBItem linkItem {
         get { return marketInfo; }
      }

      public override bool linkAvailable {
         get
         {
            var gameMarket = AppModules.GetInstance<GameMarket>();
            var entry = gameMarket.GetMarketEntry(marketInfo);
            // Slots without current data are skipped rather than treated as matches.
            return entry.slots.Select(s => s.currentSlotData).Any(i => i != null && i.item == info);
         }
      }

      public override ILockable lockSource {
         get
         {
            var frameInfo = AppModules.GetInstance<GameMarket>().marketsMenuInfo;
            // Yields null when no menu element points at the markets frame.
            var frameMenuItem = DB.GetItems<GUIFrameMenuElementInfo>().FirstOrDefault(i => i.frameInfo == frameInfo);
            return frameMenuItem;
         }
      }

      public override void OpenLink()
      {
         var gameMarket = AppModules.GetInstance<GameMarket>();
         gameMarket.OpenLink(marketInfo);
      }
   }
}
