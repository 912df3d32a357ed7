/*
 * Runtime state of a buyable item: a bought flag read from profile data, always true for free
 * payments, and one BuyablePriceEntry per price, numbered by a counter the selector increments on
 * each call.
 */
using Vellatix.Dirt;
using Vellatix.Json;

namespace Vellatix.Dirt
{
    public class BuyableEntry : UniqueItemEntry<IBuyable>
    {
        public bool bought;
        public BuyablePriceEntry[] prices;

        public BuyableEntry(IBuyable info) : base(info)
        {
            var index = 0;

            prices = info.prices.SelectArray(p => new BuyablePriceEntry(this, index++));
        }

        public void Reload(ServerProfileData data)
        {
            bought = info.IsFreePayment() || data.GetBool(GetItemKey("isBought"));
        }
    }
}
