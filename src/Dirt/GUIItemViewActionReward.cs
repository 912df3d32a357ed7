/*
 * Exposes an action reward's flag, count, currency and sprite to the view, and refreshes the view
 * when the profile reports that this reward changed. The view listens for reward updates only
 * while enabled and unsubscribes when disabled.
 */
using Vellatix.NGUI;

namespace Vellatix.Dirt
{
	public class GUIItemViewActionReward : GUIItemView
	{
		public bool hasReward
		{
			get
			{
				return GetItem<ActionRewardInfo>().hasReward;
			}
		}
		
		public int rewardCount
		{
			get
			{
				return GetItem<ActionRewardInfo>().reward.count;
			}
		}

		public GameCounterInfo rewardCurrency
		{
			get
			{
				return GetItem<ActionRewardInfo>().reward.gameResource;
			}
		}

		public GUISpriteInfo rewardSprite
		{
			get
			{
				return GUISpriteInfoUtils.LoadSprite(GetItem<ActionRewardInfo>().reward.gameResource);
			}
		}

		void OnEnable()
		{
			ProfileRewards.actionRewardUpdated += OnRewardUpdated;
		}

		void OnDisable()
		{
			ProfileRewards.actionRewardUpdated -= OnRewardUpdated;
		}

		void OnRewardUpdated (ActionRewardInfo reward)
		{
			// Updates for any other reward are ignored, so only the view bound to the changed
			// reward refreshes.
			if(item == reward)
			{
				OnBehaviourUpdated();
			}
		}
	}
}
