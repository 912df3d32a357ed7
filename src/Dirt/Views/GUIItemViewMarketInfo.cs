/*
 * Item view for a market that reads its slots, refresh price and timing, looking up its live
 * market entry from the GameMarket module on each access. Lua can refresh slots or mark the market
 * as viewed.
 */
using UnityEngine;

namespace Vellatix.Dirt.Views
{
	public class GUIItemViewMarketInfo : GUIDBItemView
	{
		public MarketInfo marketInfo
		{
			get
			{
				return GetItem<MarketInfo>();
			}
		}

		public MarketSlotInfo[] slots
		{
			get
			{
				return marketInfo.slots;
			}
		}

		public MarketEntry marketEntry
		{
			get
			{
				// Fetched on every access rather than cached, so it reflects the module's current
				// state.
				return AppModules.GetInstance<GameMarket>().GetMarketEntry(marketInfo);
			}
		}

		public float timeLeft
		{
			get
			{
				return marketEntry.timeLeft;
			}
		}

		public bool canUse
		{
			get
			{
				// Usable only while some time remains; zero or negative means expired.
				return timeLeft > 0;
			}
		}

		public PaymentData refreshPrice
		{
			get
			{
				return marketInfo.refreshPrice;
			}
		}

		public bool marketChanged
		{
			get
			{
				return marketEntry.changed;
			}
		}

		#region Lua API
		public void RefreshSlots()
		{
			AppModules.GetInstance<GameMarket>().RefreshSlots(marketInfo, true);
		}

		public void MarkAsViewed()
		{
			marketEntry.MarkAsViewed();
		}
		#endregion
	}
}
