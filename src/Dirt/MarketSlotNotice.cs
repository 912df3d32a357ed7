/*
 * Shows at most one notice per market slot: only when its current slot data holds an item linked
 * to any bike in the sorted bike list.
 */
namespace Vellatix.Dirt
{
	public class MarketSlotNotice:ItemNotice
	{
		public override int GetNoticesCount(DBItem item)
		{
			if(!HasNotices(item))
			{
				return 0;
			}
			return 1;
		}

		public override bool HasNotices(DBItem item)
		{
			MarketSlotInfo info=(MarketSlotInfo)item;
			MarketSlotEntry entry=AppModules.GetInstance<GameMarket>().GetSlotEntry(info);
			// A slot with no current data never has a notice.
			if(entry.currentSlotData==null)
			{
				return false;
			}
			DBItem rewardItem=entry.currentSlotData.item;
			return BikeInfoUtils.sortedBikes.Any(b=>ProfileInventory.BikeHasLink(b, rewardItem));
		}
	}
}
