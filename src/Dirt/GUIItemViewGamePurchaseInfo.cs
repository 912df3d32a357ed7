/*
 * Wraps a GamePurchaseInfo item for a list cell, exposing the item the purchase targets and
 * sending a buy request for it to the GamePurchases module.
 */
using Vellatix;
using Vellatix.Dirt.Views;

namespace Vellatix.Dirt {

    public class GUIItemViewGamePurchaseInfo : GUIItemView {

        public GamePurchaseInfo purchase {
            get { return GetItem<GamePurchaseInfo>(); }
        }

        public DBItem targetItem {
            get { return purchase.GetTarget(); }
        }

        public void G_Buy() {
            AppModules.GetInstance<GamePurchases>().BuyGamePurchase(purchase);
        }
    }
}
