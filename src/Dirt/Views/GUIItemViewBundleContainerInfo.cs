/*
 * Exposes a bundle container's runtime entry from GamePurchases: whether a bundle is active, which
 * bundle it is, and the time left.
 */
using Vellatix.Dirt.Views;

namespace Vellatix.Dirt.Views {

    public class GUIItemViewBundleContainerInfo : GUIDBItemView {

        public BundleContainerInfo container {
            get { return GetItem<BundleContainerInfo>(); }
        }

        public BundleContainerEntry entry {
            // Looked up again on every read, so each property reflects the module's current state.
            get { return AppModules.GetInstance<GamePurchases>().GetBundleContainerEntry(container); }
        }

        public bool hasActiveBundle {
            get { return entry.hasActiveBundle; }
        }

        public PurchaseBundleInfo activeBundle {
            get { return entry.currentBundle; }
        }

        public float timeLeft {
            get { return entry.timeLeft; }
        }
    }
}
