/*
 * Database item pairing a currency reward with a usage cap; hasReward stays true while
 * maxUsageCount is above the zero that currentUsageCount returns.
 */
using Vellatix.Json;

namespace Vellatix.Dirt
{
	public class ActionRewardInfo : DBItem
	{
		[DBItemMetaField] public CurrencyRewardData reward;
		[DBItemMetaField] public int maxUsageCount = 1;

		public bool hasReward {get {return currentUsageCount < maxUsageCount;}}
		public int currentUsageCount {get {return 0;}}
	}
}
