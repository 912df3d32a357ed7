/*
 * One possible case reward: a required item, its probability, and minimum and maximum counts.
 */
using System;

namespace Vellatix.Dirt {
	[Serializable]
	public class GameCaseRewardData {
		[NotNullField] [DBItemMetaField, PolymorphValue(typeof(IRewardableItem))] public DBItem item;
		[DBItemMetaField] public float probability;
		[DBItemMetaField] public int minCount;
		[DBItemMetaField] public int maxCount;
	}
}
