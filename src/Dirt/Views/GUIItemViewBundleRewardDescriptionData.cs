/*
 * Exposes a bundle description reward's item and count, and whether that item implements
 * IRewardableItem.
 */
using Vellatix.Dirt.Views;

namespace Vellatix.Dirt.Views {
    public class GUIItemViewBundleRewardDescriptionData : GUIItemView {

        public BundleRewardDescriptionData rewardData {
            get { return GetItem<BundleRewardDescriptionData>(); }
        }

        public DBItem rewardItem {
            get { return rewardData.item; }
        }

        public int rewardCount {
            get { return rewardData.count; }
        }

        public bool isRewardableItem {
            // False when rewardItem is null, because an is check fails on null.
            get { return rewardItem is IRewardableItem; }
        }
    }
}
