/*
 * Extension helpers that tell whether a rewardable target's entry still has a reward; NoReward
 * returns the negation.
 */
namespace Vellatix.Dirt
{
	public static class RewardableTargetUtils
	{
		public static bool HasReward(this IRewardableTarget item)
		{
			var entry = item.GetEntry();

			return entry.hasReward;
		}

		public static bool NoReward(this IRewardableTarget item)
		{
			return !item.HasReward();
		}
	}
}
