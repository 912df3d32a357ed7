/*
 * Adds bonus figures to a currency reward cell, taking the bonus percent from the purchase's bonus
 * counter.
 */
using UnityEngine;

using Vellatix;

namespace Vellatix.Dirt {
    public class GUIItemViewPurchaseScoreData : GUIItemViewCurrencyRewardData {

        public PurchaseScoreData purchaseScoreData {
            get { return GetItem<PurchaseScoreData>(); }
        }

        public GameCounterInfo bonusCounter {
            get { return purchaseScoreData.bonusCounterInfo; }
        }

        public int bonus {
            // A purchase with no bonus counter has a bonus of 0, not an error.
            get { return bonusCounter != null ? GameCountersUtils.GetCount(bonusCounter) : 0; }
        }

        public float bonusPercent {
            get { return bonus * 0.01f; }
        }

        public int bonusCount {
            // The bonus is a percentage of count: bonus 15 and count 10 give 150 / 100, floored to
            // 1 extra item, so totalCount is 11.
            get { return Mathf.FloorToInt(bonus * count / 100); }
        }

        public bool hasBonus {
            get { return bonusCount > 0; }
        }

        public int totalCount {
            get { return bonusCount + count; }
        }
    }
}
