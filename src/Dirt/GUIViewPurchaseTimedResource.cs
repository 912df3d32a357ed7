/*
 * Offers to refill a timed resource to its maximum by paying in another currency. While the view
 * is shown, a coroutine polls the counter every frame. It recomputes the missing amount and its
 * converted price only when that amount changes, then updates the view. Buying opens the purchase
 * screen if the price currency is short; otherwise it converts, provided anything is missing.
 */
using System.Collections;
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt {

    public class GUIViewPurchaseTimedResource : GUIView {

        [SerializeField]
        GameCurrencyInfo _targetGameResourceInfo;

        [SerializeField]
        GameCurrencyInfo _priceGameResourceInfo;

        int _count;
        int _price;

        public object item {
            get { return _targetGameResourceInfo; }
        }

        public GameCurrencyInfo targetGameResourceInfo {
            get { return _targetGameResourceInfo; }
        }

        public GameCurrencyInfo priceGameResourceInfo {
            get { return _priceGameResourceInfo; }
        }

        public int priceCount {
            get { return _price; }
        }

        public bool priceActive {
            get { return _count > 0; }
        }

        protected override void OnShow() {
            this.RestartCoroutine(C_Update);
        }

        private IEnumerator C_Update() {
            // Reset on each show, so a shortfall of zero or more differs on the first pass and
            // gets a price.
            _count = -1;
            var targetGameResource = GameCountersUtils.GetCounter<GameResourceTimed>(_targetGameResourceInfo);
            while (true) {
                int count = targetGameResource.max - targetGameResource.count;
                if (_count != count) {
                    _count = count;
                    // The price is rounded up: a shortfall worth 4.1 in the price currency costs
                    // 5.
                    _price = Mathf.CeilToInt(GameBalance.Convert(_count, _targetGameResourceInfo, _priceGameResourceInfo));
                    OnBehaviourUpdated();
                }
                yield return 0;
            }
        }

        public void G_Buy() {
            // The affordability check comes first, so with an empty shortfall and a price of 0
            // this falls through and converts nothing.
            if (GameCountersUtils.GetCount(_priceGameResourceInfo) < _price) {
                GUIGame.ShowPurchases(_priceGameResourceInfo);
                return;
            }
            if (_count > 0) {
                var module = AppModules.GetInstance<GamePurchases>();
                module.ConvertResource(_price, _priceGameResourceInfo, _targetGameResourceInfo);
            }
        }
    }
}
