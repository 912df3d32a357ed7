/*
 * Binds a PurchaseItemEntry to a list cell. It reads the reward target, init state and price text
 * from the entry, and starts an in-app purchase through GamePurchases. It raises bought when
 * GamePurchases reports a purchase for this entry's reward target.
 */
using System;
using Vellatix;
using Vellatix.Dirt.Views;
using Vellatix.Purchase;

namespace Vellatix.Dirt {

    public class GUIItemViewPurchaseItemEntry : GUIItemView {

        public event Action bought;

        public PurchaseItemEntry entry {
            get { return GetItem<PurchaseItemEntry>(); }
        }

        public DBItem rewardTarget {
            get { return entry.rewardTarget; }
        }

        public bool inited {
            get { return entry.inited; }
        }

        public string priceTitle {
            get { return entry.priceTitle; }
        }

        public void G_Buy() {
            AppModules.GetInstance<GamePurchases>().BuyIAP(entry);
        }

        /// <summary>
        /// The handlers are attached only while the object is enabled, so a disabled cell neither
        /// refreshes nor raises bought.
        /// </summary>
        void OnEnable() {
            GamePurchases.itemsRegistrationCompleted += OnBehaviourUpdated;
            GamePurchases.iapTargetBought += OnTargetBought;
        }

        void OnDisable() {
            GamePurchases.itemsRegistrationCompleted -= OnBehaviourUpdated;
            GamePurchases.iapTargetBought -= OnTargetBought;
        }

        private void OnTargetBought(DBItem target) {
            if (rewardTarget == target) bought.SafeInvoke();
        }
    }
}
