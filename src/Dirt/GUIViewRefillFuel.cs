/*
 * Shows the fuel refill price from GamePurchases for the currency set in the inspector, and asks
 * that module to refill fuel.
 */
using UnityEngine;

using Vellatix;
using Vellatix.Dirt.Views;

namespace Vellatix.Dirt {
    public class GUIViewRefillFuel : GUIView {

        [SerializeField]
        GameCurrencyInfo _currencyInfo;

        GamePurchases _purchases;

        public GameCurrencyInfo currencyInfo {
            get { return _currencyInfo; }
        }

        public GamePriceInfo priceInfo {
            get { return _purchases.refillFuelPrice; }
        }

        protected override void OnShow() {
            // The module is fetched on show; priceInfo and Refill both depend on it.
            _purchases = AppModules.GetInstance<GamePurchases>();
        }

        public void Refill() {
            _purchases.RefillFuel();
        }
    }
}
