/*
 * Splits a bundle for display into a bike, the main reward that grants it, and the remaining
 * visible rewards. All three are recomputed whenever the bound item changes.
 */
using System;
using System.Collections.Generic;

using Vellatix.Dirt.Views;

namespace Vellatix.Dirt.Views {

    public class GUIItemViewBikeBundle : GUIDBItemView {

        private BikeInfo _bike;
        private CustomRewardData _mainReward;
        private List<CustomRewardData> _otherRewards = new List<CustomRewardData>();
            
        public PurchaseBundleInfo bundleInfo {
            get { return GetItem<PurchaseBundleInfo>(); }
        }

        public BikeInfo bike {
            get { return _bike; }
        }

        public CustomRewardData mainReward {
            get { return _mainReward; }
        }

        public List<CustomRewardData> otherRewards {
            get { return _otherRewards; }
        }
        
        protected override void OnUpdateItem() {
            _otherRewards.Clear();
            _bike = null;

            // The first reward whose item is a unique inventory item becomes the main reward. If
            // there is none, bike stays null and otherRewards stays empty.
            _mainReward = bundleInfo.rewards.FirstOrDefault(r => r.item is UniqueInventoryItemInfo);
            if (_mainReward == null)
            {
                return;
            }
            
            var profileRewards = AppModules.GetInstance<ProfileRewards>();
            // The unique item's target is cast to BikeInfo, so its target must be a bike.
            _bike = (BikeInfo)((UniqueInventoryItemInfo)_mainReward.item).target;
            // Hidden reward items and the main reward are left out of the other rewards.
            _otherRewards.AddRange(bundleInfo.rewards.Where(r => profileRewards.hiddenRewardItems.Contains(r.item) == false).Except(_mainReward));
        }
    }
}
