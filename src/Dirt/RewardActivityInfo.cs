/*
 * A database item describing a reward activity. Its quality, reward type and lock data are
 * required fields, and they are exposed through explicit implementations of the rewardable,
 * lockable and unique interfaces.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	[DBText("Title")]
	public class RewardActivityInfo : DBItem, IRewardableItem, ILockable, IUnique
	{
		[NotNullField]
		[DBItemMetaField]
		public ItemQuality quality;
		
		[NotNullField]
		[DBItemMetaField]
		public RewardItemType type;

		[NotNullField]
		[DBItemMetaField]
		public ItemLockData[] lockItems;

		ItemQuality IRewardableItem.quality
		{
			get { return quality; }
		}

		RewardItemType IRewardableItem.type
		{
			get { return type; }
		}

		ItemLockData[] ILockable.lockItems
		{
			get { return lockItems; }
		}

		string IUnique.name
		{
			get { return name; }
		}
	}
}
