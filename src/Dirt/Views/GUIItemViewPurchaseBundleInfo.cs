/*
 * Presents one bundle together with its runtime state from GamePurchases. Timing and bought state
 * come from the bundle's container entry, but they only apply when this bundle is the container's
 * current one. Otherwise timeLeft is 0, timeout is true and bought is false. The visible rewards
 * are filtered again on each item update, dropping items that ProfileRewards lists as hidden.
 */
using System;
using System.Collections.Generic;
using Vellatix;
using Vellatix.Dirt;
using Vellatix.Dirt.Views;

namespace Vellatix.Dirt.Views {

    public class GUIItemViewPurchaseBundleInfo : GUIDBItemView {

        private List<CustomRewardData> _filtredRewards = new List<CustomRewardData>();
        
        public PurchaseBundleInfo info {
            get { return GetItem<PurchaseBundleInfo>(); }
        }

        public PurchaseBundleEntry entry {
            get { return AppModules.GetInstance<GamePurchases>().GetBundleEntry(info); }
        }

        public BundleContainerInfo container {
            get { return info.container; }
        }

        public BundleContainerEntry containerEntry {
            get { return AppModules.GetInstance<GamePurchases>().GetBundleContainerEntry(container); }
        }

        public BundleRewardDescriptionData[] descriptionRewards {
            get { return info.descriptionRewards; }
        }

        public List<CustomRewardData> filtredRewards {
            get { return _filtredRewards; }
        }

        public bool isActiveBundle {
            get { return containerEntry.currentBundle == info; }
        }

        public float timeLeft {
            // A negative time from the entry also counts as timeout, because that check uses <= 0.
            get { return isActiveBundle ? containerEntry.timeLeft : 0; }
        }

        public bool timeout {
            get { return timeLeft <= 0; }
        }

        public bool bought {
            get { return isActiveBundle && containerEntry.bought; }
        }

        public void ShowDetails() {
            // The bundle info is passed to the details popup as its argument.
            GUIPopups.instance.Show(info.detailsPopup, ShowOptions.None, info);
        }

        protected override void OnUpdateItem() {
            var profileRewards = AppModules.GetInstance<ProfileRewards>();
            _filtredRewards.SetItems(info.rewards.Where(r => profileRewards.hiddenRewardItems.Contains(r.item) == false));
        }
    }
}
