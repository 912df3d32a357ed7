/*
 * Shows a special-offer discount for a purchase: whether it is active, the time left, the original
 * price text and the bonus. Buying goes through SpecialOffersManager.
 */
using UnityEngine;
using Vellatix;
using Vellatix.Dirt.Views;

namespace Vellatix.Dirt.Views {
    
    public class GUIItemViewSpecialOfferDiscountEntry : GUIItemView {

        public SpecialOfferDiscountEntry entry {
            get { return GetItem<SpecialOfferDiscountEntry>(); }
        }

        public PurchaseItemEntry originalPurchase {
            get { return entry.originalPurchase; }
        }

        public bool discountIsActive {
            get { return entry.isActive; }
        }

        public float timeLeft {
            get { return entry.timeLeft; }
        }

        public string priceTitle {
            get { return originalPurchase.priceTitle; }
        }

        public float bonus {
            // entry.bonus is a multiplier: 1.25 gives a bonus of 0.25 and a bonusPercent of 25,
            // and FloorToInt drops fractions, so 1.255 still shows 25.
            get { return entry.bonus - 1f; }
        }
        
        public int bonusPercent {
            get { return Mathf.FloorToInt(bonus * 100); }
        }

        public void G_Buy() {
            AppModules.GetInstance<SpecialOffersManager>().BuySpecialOffer(entry);
        }
    }
}
