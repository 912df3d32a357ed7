/*
 * Shows a reward target's slots and whether it can continue, and refreshes whenever ProfileRewards
 * reports a target change. When slots are claimed, it compares the claimed target with the bound
 * one by reference. Only on a match does it raise claimed and then refresh.
 */
using System;
using System.Linq;

namespace Vellatix.Dirt.Views
{
	public class GUIItemViewRewardTarget : GUIItemView
	{
		public RewardTarget rewardTarget
		{
			get
			{
				return GetItem<RewardTarget>();
			}
		}

		public int itemsToContinue
		{
			get
			{
				return rewardTarget.itemsToContinue;
			}
		}

		public RewardTargetSlot[] slots
		{
			get
			{
				return rewardTarget.slots;
			}
		}

		public bool hasRewardItems
		{
			get
			{
				return slots.Any();
			}
		}

		public bool canContinue
		{
			get
			{
				return rewardTarget.canContinue;
			}
		}

		public event Action claimed;

		private void OnEnable()
		{
			ProfileRewards.rewardTargetChanged += OnBehaviourUpdated;
			ProfileRewards.rewardSlotsClaimed += OnRewardSlotsClaimed;
		}

		private void OnDisable()
		{
			ProfileRewards.rewardTargetChanged -= OnBehaviourUpdated;
			ProfileRewards.rewardSlotsClaimed -= OnRewardSlotsClaimed;
		}

		private void OnRewardSlotsClaimed(RewardTarget target)
		{
			if (rewardTarget == target)
			{
				CommonUtils.SafeInvoke(claimed);
				OnBehaviourUpdated();
			}
		}
	}
}
