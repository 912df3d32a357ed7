/*
 * Wraps a rewardable item. Its title is the activity title for activity items, otherwise the count
 * with group separators.
 */
namespace Vellatix.Dirt
{
	public class RewardItemEntry : UniqueItemEntry<IRewardableItem>
	{
		public RewardItemEntry(IRewardableItem info) : base(info)
		{
		}

		public string GetTitle(int count)
		{
			var activityInfo = info as RewardActivityInfo;

			return activityInfo != null ? activityInfo.GetTitle() : count.ToString("n0");
		}
	}
}
