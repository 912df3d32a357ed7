/*
 * Exposes the custom rewards of a rewardable source and whether it has any rewards or exactly one
 * main reward.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIItemViewCustomRewardable : GUIDBItemView
	{
		public CustomRewardData[] rewardItems
		{
			get
			{
				return GetItem<IRewardableSource>().rewardItems;
			}
		}

		public bool hasMainReward
		{
			get
			{
				// Exactly one reward counts as a main reward, so two or more rewards give false
				// and mainReward returns null.
				return rewardItems.Length == 1;
			}
		}

		public CustomRewardData mainReward
		{
			get
			{
				return hasMainReward ? rewardItems[0] : null;
			}
		}

		public bool hasRewards
		{
			get
			{
				return rewardItems.Length > 0;
			}
		}
	}
}
