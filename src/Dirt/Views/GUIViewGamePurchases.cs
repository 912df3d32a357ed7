/*
 * Reflects whether GamePurchases is buying an item or converting a resource. The view refreshes
 * when any of that module's start, fail or success events fires for either operation.
 */
namespace Vellatix.Dirt.Views {
    public class GUIViewGamePurchases : GUIView {

        GamePurchases _module;

        public bool itemBuying {
            get { return _module.itemBuying; }
        }

        public bool resourceConverting {
            get { return _module.resourceConverting; }
        }

        protected override void OnShow() {
            _module = AppModules.GetInstance<GamePurchases>();
        }

        /// <summary>
        /// Handlers are attached only while the object is enabled, and the flags read _module,
        /// which is set only in OnShow.
        /// </summary>
        void OnEnable() {
            GamePurchases.startConvertGameResource += OnBehaviourUpdated;
            GamePurchases.convertGameResourceFaield += OnBehaviourUpdated;
            GamePurchases.convertGameResourceSucceed += OnBehaviourUpdated;
            GamePurchases.startItemBuy += OnBuyableChanged;
            GamePurchases.itemBuyFailed += OnBuyableChanged;
            GamePurchases.itemBought += OnBuyableChanged;
        }

        void OnDisable() {
            GamePurchases.startConvertGameResource -= OnBehaviourUpdated;
            GamePurchases.convertGameResourceFaield -= OnBehaviourUpdated;
            GamePurchases.convertGameResourceSucceed -= OnBehaviourUpdated;
            GamePurchases.startItemBuy -= OnBuyableChanged;
            GamePurchases.itemBuyFailed -= OnBuyableChanged;
            GamePurchases.itemBought -= OnBuyableChanged;
        }

        /// <summary>
        /// Adapts the item-buy events, which pass the IBuyable, to the refresh that takes no
        /// arguments; the item itself is ignored.
        /// </summary>
        void OnBuyableChanged(IBuyable item) {
            OnBehaviourUpdated();
        }

    }
}
