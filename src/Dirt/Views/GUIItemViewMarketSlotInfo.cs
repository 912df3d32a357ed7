/*
 * Item view for a market slot that reads its live entry from the GameMarket module and lets Lua
 * buy it.
 */
namespace Vellatix.Dirt.Views
{
	public class GUIItemViewMarketSlotInfo : GUIDBItemView
	{
		public MarketSlotInfo slotInfo
		{
			get
			{
				return GetItem<MarketSlotInfo>();
			}
		}

		public MarketSlotEntry slotEntry
		{
			get
			{
				return AppModules.GetInstance<GameMarket>().GetSlotEntry(slotInfo);
			}
		}

		public MarketSlotData currentSlotData
		{
			get
			{
				return slotEntry.currentSlotData;
			}
		}

		public bool canUse
		{
			get
			{
				// Usable only while the slot entry holds current slot data.
				return currentSlotData != null;
			}
		}

		public bool bought
		{
			get
			{
				return slotEntry.bought;
			}
		}

		#region Lua API
		public void BuySlot()
		{
			AppModules.GetInstance<GameMarket>().ButMarketSlot(slotInfo);
		}
		#endregion
	}
}
