/*
 * Item view for a market slot that adds the slot's price to the reward data it shows.
 */
using UnityEngine;

namespace Vellatix.Dirt.Views
{
	public class GUIItemViewMarketSlotData : GUIItemViewCustomRewardData
	{
		public PaymentData price
		{
			get
			{
				// Requires the bound item to be a MarketSlotData.
				return GetItem<MarketSlotData>().price;
			}
		}
	}
}
