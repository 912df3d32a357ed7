/*
 * Builds a list of real-money offers each time the view is shown. The list holds the current
 * bundle of each container that has an active bundle, followed by each score purchase that has a
 * target purchase entry.
 */
using System.Collections.Generic;

using Vellatix;
using Vellatix.Dirt;

namespace Vellatix.Dirt.Views {
    public class GUIViewRealPurchases : GUIView {

        private List<DBItem> _purchases = new List<DBItem>();
        
        public List<DBItem> purchases {
            get { return _purchases; }
        }

        protected override void OnShow() {
            // Cleared first so that repeated shows do not add duplicates.
            _purchases.Clear();
            foreach (var bundleContainer in DB.GetItems<BundleContainerInfo>()) {
                BundleContainerEntry entry = AppModules.GetInstance<GamePurchases>().GetBundleContainerEntry
                    (bundleContainer);
                // Bought bundles are not filtered out here; only an active bundle is required.
                if (entry.hasActiveBundle)
                {
                    _purchases.Add(entry.currentBundle);
                }
            }
            foreach (var purchaseGameResources in DB.GetItems<PurchaseScoresInfo>()) {
                if (PurchasesUtils.GetTargetPurchase(purchaseGameResources) != null) {
                    _purchases.Add(purchaseGameResources);
                }
            }
        }
    }
}
