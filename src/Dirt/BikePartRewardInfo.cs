/*
 * Database item for a bike-part reward, described by rarity and reward type. Through
 * IRewardableItem it takes its color from the rarity, reports no quality and has no lock items.
 */
namespace Vellatix.Dirt {
	public class BikePartRewardInfo : DBItem, IRewardableItem, IUnique {
		[NotNullField]
		[DBItemMetaField]
		public ItemRarityInfo rarityInfo;
		[NotNullField]
		[DBItemMetaField]
		public RewardItemType type;
		
		#region IRewardableItem Implementation
		
		RewardItemType IRewardableItem.type { get { return type; } }
		ItemColorInfo IRewardableItem.itemColorInfo { get { return rarityInfo.itemColorInfo; } }

		ItemQuality IRewardableItem.quality { get { return null; } }
		ItemLockData[] ILockable.lockItems { get { return ArrayUtils.EmptyArray<ItemLockData>(); } }
		#endregion
	} // class BikePartRewardInfo
} // namespace Vellatix.Dirt
