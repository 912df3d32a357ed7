/*
 * Shows one notice for each market whose GameMarket entry is flagged as changed.
 */
namespace Vellatix.Dirt
{
	public class MarketNotice:ItemNotice
	{
		public override int GetNoticesCount(DBItem item)
		{
			MarketInfo info=(MarketInfo)item;
			MarketEntry entry=AppModules.GetInstance<GameMarket>().GetMarketEntry(info);
			if(!entry.changed)
			{
				return 0;
			}
			return 1;
		}
	}
}
