/*
 * Describes a profile background as a database item with a texture asset that can be bought and
 * given as a reward. Its prices, quality, type and name are exposed through explicit interface
 * members, and index sets its order in ProfileBackgroundInfoUtils.
 */
using Vellatix.Dirt;
using Vellatix.Json;
using UnityEngine;

namespace Vellatix.Dirt
{
    [DBTexture("Texture")]
    public class ProfileBackgroundInfo : DBItem, IBuyable, IRewardableItem, IUnique, ILockable
    {
        [NotNullField, DBItemMetaField]
        public RewardItemType type;

        [NotNullField, DBItemMetaField]
        public ItemQuality quality;

        public int index;

        [NotNullField, DBItemMetaField]
        public PaymentData[] prices;

        [DBItemMetaField, NotNullField]
        public CurrencyRewardData[] exchangeRewards;

        PaymentData[] IBuyable.prices
        {
            get { return this.prices; }
        }

        ItemQuality IRewardableItem.quality
        {
            get { return this.quality; }
        }

        RewardItemType IRewardableItem.type
        {
            get { return this.type; }
        }

        /// <summary>
        /// With an empty lock list, ProfileLockers.IsItemUnlocked always reports this item
        /// unlocked.
        /// </summary>
        ItemLockData[] ILockable.lockItems
        {
            get { return ArrayUtils.EmptyArray<ItemLockData>(); }
        }

        string IUnique.name
        {
            get { return base.name; }
        }
    }
}
