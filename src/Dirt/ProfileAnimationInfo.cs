/*
 * Describes a profile animation as a database item that can be bought and given as a reward. Its
 * prices, quality, type and name are exposed through explicit interface members, and index sets
 * its order in ProfileAnimationInfoUtils.
 */
using Vellatix.Json;
using UnityEngine;

namespace Vellatix.Dirt
{
    [DBText("Title")]
    public class ProfileAnimationInfo : DBItem, IBuyable, IRewardableItem, IUnique, ILockable
    {
        [NotNullField, DBItemMetaField]
        public RewardItemType type;

        [NotNullField, DBItemMetaField]
        public ItemQuality quality;

        public int index;
        public int animationIndex;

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
        /// With an empty lock list, ProfileLockers.IsItemUnlocked finds no uncompleted entry, so
        /// this item is always reported unlocked.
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
