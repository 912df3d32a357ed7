/*
 * Looks up the purchase entry that targets the bound item, and refreshes when GamePurchases
 * finishes registering items.
 */
using Vellatix.Dirt.Views;

namespace Vellatix.Dirt.Views {
    
    public class GUIItemViewPurchaseTarget : GUIDBItemView {

        public PurchaseItemEntry purchaseEntry {
            get { return PurchasesUtils.GetTargetPurchase(dbItem); }
        }

        void OnEnable() {
            GamePurchases.itemsRegistrationCompleted += OnBehaviourUpdated;
        }

        void OnDisable() {
            GamePurchases.itemsRegistrationCompleted -= OnBehaviourUpdated;
        }
    }
}
