/*
 * Database item for a bike blueprint given as a reward, exposing its type, colour and name through
 * explicit interface members.
 */
namespace Vellatix.Dirt
{
    [DBText("Title")]
    [DBItemMetaClass]
    public class BikeBlueprintInfo : DBItem, IRewardableItem, IUnique
    {
        [NotNullField]
        [DBItemMetaField]
        public RewardItemType type;
        [NotNullField]
        public ItemColorInfo itemColorInfo;
        RewardItemType IRewardableItem.type
        {
            get { return type; }
        }
        ItemColorInfo IRewardableItem.itemColorInfo
        {
            get { return itemColorInfo; }
        }
        /// <summary>
        /// Blueprints have no quality or lock items, so quality reads as null and lockItems as an
        /// empty array.
        /// </summary>
        ItemQuality IRewardableItem.quality { get { return null; } }
        ItemLockData[] ILockable.lockItems { get { return ArrayUtils.EmptyArray<ItemLockData>(); } }
        string IUnique.name
        {
            get { return name;  }
        }
    }
}
