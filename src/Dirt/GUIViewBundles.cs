/*
 * Lists the current bundle of each bundle container whose bundle is active and not yet bought.
 */
using System.Collections.Generic;

using Vellatix;

namespace Vellatix.Dirt {
    public class GUIViewBundles : GUIView {

        private List<PurchaseBundleInfo> _activeBundles = new List<PurchaseBundleInfo>();

        public List<PurchaseBundleInfo> activeBundles {
            get {
                var module = AppModules.GetInstance<GamePurchases>();
                // Results go into the cached _activeBundles list through UpdateList, rather than
                // into a new list on each read.
                return DB.GetItems<BundleContainerInfo>().Select(i => module.GetBundleContainerEntry(i)).
                    Where(e => e.hasActiveBundle && e.bought == false).Select(e => e.currentBundle).UpdateList(_activeBundles);
            }
        }
    }
}
