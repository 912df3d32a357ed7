/*
 * Exposes a source's currency rewards and the first of them as the main reward.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIItemViewRewardable : GUIDBItemView
	{
		public CurrencyRewardData[] rewards
		{
			get
			{
				return GetItem<ICurrencyRewardableSource>().rewardCurrencies;
			}
		}

		public CurrencyRewardData mainReward
		{
			get
			{
				// Throws IndexOutOfRangeException when the source has no rewards.
				return rewards[0];
			}
		}
	}
}
