/*
 * Lets the player convert a price currency (the target currency's convertResource) into the target
 * currency by moving a slider. OnShow only runs OnRefresh, which picks the conversion direction,
 * resets the size and resets the slider. G_SliderChanged turns the slider value into _count and
 * _price and picks the size sprite. G_Buy then spends _price. G_SliderChanged relies on the
 * _invertLogic flag that OnRefresh last set.
 */
using System.Linq;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class GUIViewPurchaseConvertResource : GUIView
    {
        [System.Serializable]
        private class PurchaseSize
        {
            public int count;
            public Vellatix.NGUI.GUISpriteInfo sprite;
        }

        [SerializeField]
        private PurchaseSize[] _purchases;
        [SerializeField]
        private GameCurrencyInfo _targetGameCurrencyInfo;
        [SerializeField]
        private UIProgressBar _countSlider;

        [SerializeField]
        private int _maxSteps = 20;

        private PurchaseSize _currentSize;
        private int _count;
        private int _price;
        private bool _invertLogic;

        public int targetCount
        {
            get { return _count; }
        }

        public GameCurrencyInfo targetGameCurrencyInfo
        {
            get { return _targetGameCurrencyInfo; }
        }

        public GameCurrencyInfo priceGameCurrencyInfo
        {
            get { return _targetGameCurrencyInfo.convertResource; }
        }

        public int priceCount
        {
            get { return _price; }
        }

        public bool priceActive
        {
            get { return GameCountersUtils.GetCount(priceGameCurrencyInfo) > 0; }
        }

        public Vellatix.NGUI.GUISpriteInfo sizeSprite
        {
            get { return _currentSize.sprite; }
        }

        protected override void OnShow()
        {
            OnRefresh();
        }

        protected override void OnRefresh()
        {
            // Inverted when the target has the lower absoluteRatio; the slider then scales the
            // target amount the player can afford instead of the price held.
            _invertLogic = (_targetGameCurrencyInfo.absoluteRatio < priceGameCurrencyInfo.absoluteRatio);
            // _purchases must hold at least one entry, or First throws.
            _currentSize = _purchases.First();

            int showCount = GameCountersUtils.GetCount(_targetGameCurrencyInfo);

            if (_invertLogic)
            {
                // When inverted, this is how many whole target units all of the held price
                // currency converts into.
                showCount = Mathf.FloorToInt(GameBalance.Convert(GameCountersUtils.GetCount(priceGameCurrencyInfo), priceGameCurrencyInfo, _targetGameCurrencyInfo));
            }

            // Up to _maxSteps units get a stepped slider with _maxSteps steps; larger amounts get
            // 0 steps, which NGUI treats as a continuous slider.
            _countSlider.numberOfSteps = (showCount <= _maxSteps) ? _maxSteps : 0;
            _countSlider.value = 0f;
        }

        public void G_Buy()
        {
            // If the player holds less than _price, the purchase screen for the price currency
            // opens instead.
            if (GameCountersUtils.GetCount(priceGameCurrencyInfo) < _price)
            {

                GUIGame.ShowPurchases(priceGameCurrencyInfo);
                return;
            }

            // At slider position 0 the price is 0, and no conversion is sent.
            if (_price > 0)
            {
                var purchases = AppModules.GetInstance<GamePurchases>();
                purchases.ConvertResource(_price, priceGameCurrencyInfo, _targetGameCurrencyInfo);
            }
        }

        public void G_SliderChanged()
        {
            if (_invertLogic)
            {
                var showCount = Mathf.FloorToInt(GameBalance.Convert(GameCountersUtils.GetCount(priceGameCurrencyInfo), priceGameCurrencyInfo, _targetGameCurrencyInfo));
                // Count rounds up and price rounds up too, so the player never pays less than the
                // converted count: value 0.5 of 7 affordable units gives a count of ceil(3.5)=4.
                _count = Mathf.CeilToInt(_countSlider.value * showCount);
                _price = Mathf.CeilToInt(GameBalance.Convert(_count, _targetGameCurrencyInfo, priceGameCurrencyInfo));
            }
            else
            {
                // Normal direction: the price is a rounded-up share of the held price currency,
                // and the received count is floored.
                _price = Mathf.CeilToInt(_countSlider.value * GameCountersUtils.GetCount(priceGameCurrencyInfo));
                _count = Mathf.FloorToInt(GameBalance.Convert(_price, priceGameCurrencyInfo, _targetGameCurrencyInfo));
            }

            // Picks the last entry whose count threshold is reached, so _purchases is expected in
            // ascending count order; Last throws if no entry has count at or below _count.
            _currentSize = _purchases.Last(p => _count >= p.count);
            OnBehaviourUpdated();
        }
    }
}
