/*
 * Shows whether a purchase has an active special-offer discount. The discount is looked up by the
 * purchase key in SpecialOffersManager on every read, and the view refreshes whenever the manager
 * reports that offers have changed.
 */
using Vellatix;
using Vellatix.Dirt.Views;
using Vellatix.Purchase;

namespace Vellatix.Dirt.Views {
    public class GUIItemViewIPurchaseDiscount : GUIItemView {

        SpecialOffersManager _manager;

        public IPurchase originalPurchase {
            get { return GetItem<IPurchase>(); }
        }

        public SpecialOfferDiscountEntry discountEntry {
            get { return _manager.GetDiscountEntryByOriginal(originalPurchase.key); }
        }

        public bool hasDiscountEntry {
            get { return discountEntry != null && discountEntry.isActive; }
        }

        protected override void OnShow() {
            // The manager is cached on first show; discountEntry needs it to be set.
            if (_manager == null) _manager = AppModules.GetInstance<SpecialOffersManager>();
        }

        void OnEnable() {
            SpecialOffersManager.specialOffersChanged += OnBehaviourUpdated;
        }

        void OnDisable() {
            SpecialOffersManager.specialOffersChanged -= OnBehaviourUpdated;
        }
    }
}
