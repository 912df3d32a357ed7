/*
 * Shows one price option of a buyable item, with its payment data and index, and buys the item
 * through GamePurchases.
 */
using Vellatix.Dirt.Views;

namespace Vellatix.Dirt.Views {

    public class GUIItemViewBuyablePriceEntry : GUIItemView {

        public BuyablePriceEntry entry {
            get { return GetItem<BuyablePriceEntry>(); }
        }

        public BuyableEntry buyableEntry {
            get { return entry.buyableEntry; }
        }

        public IBuyable buyable {
            get { return buyableEntry.info; }
        }

        public PaymentData price {
            get { return entry.price; }
        }
 
        public int index {
            get { return entry.index; }
        }

        public void Buy() {
            // Only the currency of this price is passed to the buy call, not its count.
            AppModules.GetInstance<GamePurchases>().BuyBuyableItem(buyableEntry.info, price.gameResource);
        }
    }
}
