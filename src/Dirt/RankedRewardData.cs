using System;

namespace Vellatix.Dirt
{
	/// <summary>
	/// A reward slot of a ranked level: the item, the rank that grants it and the locks on it
	/// (a lock on the level itself counts ranks).
	/// </summary>
	[Serializable]
	public class RankedRewardData : CustomRewardData
	{
		[NotNullField, DBItemMetaField]
		public PlayerRankInfo rank;

		[NotNullField, DBItemMetaField]
		public ItemLockData[] lockItems;
	}
}
