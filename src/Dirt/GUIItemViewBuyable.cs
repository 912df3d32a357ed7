/*
 * Exposes a buyable item's prices, purchase entry and bought or free state. Each value is looked
 * up again on every read.
 */
namespace Vellatix.Dirt
{
	public class GUIItemViewBuyable : GUIDBItemView
	{
		public IBuyable info
		{
			get
			{
				return GetItem<IBuyable>();
			}
		}

		public BuyableEntry entry
		{
			get
			{
				return AppModules.GetInstance<GamePurchases>().GetBuyableEntry(info);
			}
		}

		public bool bought
		{
			get
			{
				return BuyableUtils.IsBought(info);
			}
		}

		public bool isFree
		{
			get
			{
				return BuyableUtils.IsFreePayment(info);
			}
		}

		public PaymentData[] prices
		{
			get
			{
				return info.prices;
			}
		}

		public PaymentData mainPrice
		{
			get
			{
				// ElementAtOrDefault gives the default value when the item has no prices, instead
				// of throwing.
				return prices.ElementAtOrDefault(0);
			}
		}

		public BuyablePriceEntry[] priceEntries
		{
			get
			{
				return entry.prices;
			}
		}
	}
}
