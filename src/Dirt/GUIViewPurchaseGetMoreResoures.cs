/*
 * Offers to cover a shortfall in one currency by converting another. OnParams receives the
 * required PaymentData and a callback. target is the missing amount and price is its cost after
 * conversion. Accepting opens the purchase screen when the source currency is short, and otherwise
 * starts a conversion. When a refresh finds nothing missing, the form closes, and the callback
 * runs only if the player accepted.
 */
using System.Collections;
using UnityEngine;
using Vellatix;
using Vellatix.Dirt;

namespace Vellatix.Dirt {

    public class GUIViewPurchaseGetMoreResoures : GUIView {

        PaymentData _price;
        System.Action _acceptCallback;
        bool _accepted;

        public GameCurrencyInfo targetGameResourceInfo {
            get { return _price.gameResource; }
        }

        public GameCurrencyInfo priceGameResourceInfo {
            get { return _price.gameResource.convertResource; }
        }
 
        public int price {
            // Rounded up, so a converted cost of 12.2 becomes 13.
            get { return Mathf.CeilToInt(GameBalance.Convert(target, targetGameResourceInfo, priceGameResourceInfo)); }
        }

        public int target {
            // Never negative: needing 50 while holding 80 gives 0.
            get { return Mathf.Max(_price.count - GameCountersUtils.GetCount(targetGameResourceInfo), 0); }
        }

        public bool enoughForConvert {
            get { return GameCountersUtils.GetCount(priceGameResourceInfo) >= price; }
        }

        public override void OnParams(object[] args) {
            _price = (PaymentData)args[0];
            _acceptCallback = (System.Action)args[1];
        }

        protected override void OnShow() {
            _accepted = false;
        }

        public void G_Accept() {
            if (!enoughForConvert) {
                GetOwner<GUIFormBase>().CloseWithOptions(ShowOptions.HideImmediate);
                GUIGame.ShowPurchases(priceGameResourceInfo);
            } else {
                this.RestartCoroutine(C_Accept);
            }
        }

        protected override void OnRefresh() {
            if (target <= 0) {
                // A shortfall that disappears without an accepted conversion closes the form
                // without running the callback.
                if (_accepted) _acceptCallback.Invoke();
                GetOwner<GUIFormBase>().Close();
            }
        }

        private IEnumerator C_Accept() {
            _accepted = true;
            var module = AppModules.GetInstance<GamePurchases>();
            yield return module.ConvertResource(price, priceGameResourceInfo, targetGameResourceInfo);
        }
    }
}
