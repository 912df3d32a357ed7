/*
 * Prices a buyable item in one currency chosen in the inspector, and runs release messages when
 * the item is bought. Each item update picks the price in that currency. Buying runs the messages
 * at once when the player can afford it; otherwise it hands GamePurchases Release as a callback.
 * ReleaseByServer is a separate path that asks the module to buy the item in that currency.
 */
using UnityEngine;

using Vellatix.Dirt.Views;

namespace Vellatix.Dirt.Views {
    public class GUIItemViewBuyableCurrencyCount : GUIDBItemView {

        [SerializeField]
        GameCurrencyInfo _currencyInfo;

        [SerializeField, MessageDelegateSettings]
        MessageDelegate[] _releaseMessages;

        PaymentData _price;

        public IBuyable info {
            get { return GetItem<IBuyable>(); }
        }

        public GameCurrencyInfo currencyInfo {
            get { return _currencyInfo; }
        }

        public PaymentData price {
            get { return _price; }
        }

        public bool hasPrice {
            get { return price != null; }
        }

        public int count {
            get { return hasPrice ? price.count : 0; }
        }

        public bool canBuy {
            get { return PaymentDataUtils.CanBuy(price); }
        }

        protected override void OnUpdateItem() {
            // An item with no price in this currency leaves _price null, so hasPrice is false and
            // count is 0.
            _price = info.prices.FirstOrDefault(p => p.gameResource == _currencyInfo);
        }

        public void G_Buy() {
            if (canBuy) {
                Release();
            } else {
                var module = AppModules.GetInstance<GamePurchases>();
                module.CantReleasePrice(price, Release);
            }
        }

        private void Release() {
            _releaseMessages.Invoke();
        }

        public void ReleaseByServer() {
            var module = AppModules.GetInstance<GamePurchases>();
            module.BuyBuyableItem(info, currencyInfo);
        }
    }
}
