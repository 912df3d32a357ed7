/*
 * Serializable item-and-count pair that PurchaseBundleInfo lists as its description rewards.
 */
using System;

namespace Vellatix.Dirt
{
    [Serializable]
    public class BundleRewardDescriptionData
    {
        [NotNullField]
        public DBItem item;

        public int count;
    }
}
