/*
 * Builds the set of slots a player picks rewards from. Each slot points back to its target, and
 * the target tracks whether it is free, how many bought slots let the player continue, and the
 * price of the next slot. Ride-reward targets copy bought and exchange state from the decoded
 * slots. The other constructors reset every slot to unbought and number it by position.
 */
using System.Collections.Generic;
using Vellatix.Server;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class RewardTargetSlot
	{
		public RewardTarget rewardTarget;
		public CustomRewardData rewardData;
		public bool exchanged;
		public CurrencyRewardData[] exchangedRewards;
		public int slotId;
		public bool bought;
	}
	
	public class RewardTarget
	{
		public object source;
		public GameServerCommandInfo customBuyCommand;
		public RewardTargetSlot[] slots;
		public bool free;
		public bool collected;
		public int itemsToContinue = 1;
		
		private PaymentData[] _rewardItemsPrices;
		
		public RewardTarget(RideRewardData rideReward, bool shuffle)
		{
			source = rideReward;

			var slots = rideReward.rewards.SelectArray(r => new RewardTargetSlot
			                                                  {
				                                                  bought = r.bought,
																  rewardData = r, 
				                                                  slotId = r.slotId,
				                                                  exchanged = r.exchanged,
				                                                  exchangedRewards = r.exchangedRewards
			                                                  });

			Init(slots, false, shuffle, false);
		}

		public RewardTarget(IList<CustomRewardData> rewardItems, bool free, bool shuffle)
		{
			var slots = rewardItems.SelectArray(r => new RewardTargetSlot() {rewardData = r});
			Init(slots, free, shuffle, true);
		}

		public RewardTarget(RewardTargetSlot[] slots, bool free, bool shuffle)
		{
			Init(slots, free, shuffle, true);
		}

		public PaymentData currentPricePerItem
		{
			get
			{
				// The price index is the number of bought slots, capped at the last price, and
				// free targets always use the first. With 5 prices, 2 bought gives index 2 and 7
				// bought gives index 4.
				var index = free
					            ? 0
					            : Mathf.Min(slots.Count(r => r.bought), _rewardItemsPrices.Length - 1);
				
				return _rewardItemsPrices[index];
			}
		}

		public bool canContinue
		{
			get { return slots.Count(r => r.bought) >= itemsToContinue; }
		}

		private void Init(RewardTargetSlot[] slots, bool free, bool shuffle, bool resetSlots)
		{
			this.slots = slots;

			for (var i = 0; i < slots.Length; i++)
			{
				var slot = slots[i];
				
				slot.rewardTarget = this;

				if (resetSlots)
				{
					slot.bought = false;
					// The slot id is set before the shuffle, so it keeps the slot's original
					// position.
					slot.slotId = i;
				}
			}

			if (shuffle)
			{
				this.slots.Shuffle();
			}

			this.free = free;
			_rewardItemsPrices = App.instance.constatns.rideRewardUnlockPrices;
		}
	}
}
