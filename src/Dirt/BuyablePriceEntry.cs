/*
 * Ties one price of a buyable to its position, reading the price from the owner's info by index;
 * the owner's base constructor has already set info when these entries are built.
 */
using Vellatix.Dirt;
using Vellatix.Json;

namespace Vellatix.Dirt
{
    public class BuyablePriceEntry
    {
        public readonly BuyableEntry buyableEntry;
        public readonly int index;

        public readonly PaymentData price;

        public BuyablePriceEntry(BuyableEntry buyableEntry, int index)
        {
            this.buyableEntry = buyableEntry;
            this.index = index;

            price = buyableEntry.info.prices.ElementAtOrDefault(index);
        }
    }
}
