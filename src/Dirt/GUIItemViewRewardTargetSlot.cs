/*
 * Handles buying one reward-target slot. G_Buy starts a coroutine that asks ProfileRewards to buy
 * the slot and waits for the result. While buying, sourceEnabled is false, and a repeated G_Buy,
 * or one on a slot already bought, is ignored. After a successful buy it raises startBuy, waits at
 * least _minDelay real seconds, and then refreshes and raises itemBought; a failed buy only
 * refreshes.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIItemViewRewardTargetSlot : GUIItemView
	{
		[SerializeField]
		private float _minDelay;

		private bool _buying;

		public override bool sourceEnabled
		{
			get
			{
				return base.sourceEnabled && !_buying;
			}
		}

		public RewardTargetSlot slotData
		{
			get
			{
				return GetItem<RewardTargetSlot>();
			}
		}

		public bool bought
		{
			get
			{
				return slotData.bought;
			}
		}

		public CustomRewardData rewardData
		{
			get
			{
				return slotData.rewardData;
			}
		}

		public PaymentData currentPrice
		{
			get
			{
				return slotData.rewardTarget.currentPricePerItem;
			}
		}

		public bool exchanged
		{
			get
			{
				return slotData.exchanged;
			}
		}

		public CurrencyRewardData[] exchangedRewards
		{
			get
			{
				return slotData.exchangedRewards;
			}
		}

		public event Action startBuy;

		public event Action itemBought;

		private void OnEnable()
		{
			ProfileRewards.rewardTargetChanged += OnBehaviourUpdated;
		}

		private void OnDisable()
		{
			ProfileRewards.rewardTargetChanged -= OnBehaviourUpdated;
		}

		public void G_Buy()
		{
			if (_buying || slotData.bought)
			{
				return;
			}
			StartCoroutine(this.C_Buy());
		}

		private IEnumerator C_Buy()
		{
			_buying = true;
			ProfileRewards module = AppModules.GetInstance<ProfileRewards>();
			yield return module.BuyRewardSlot(slotData, null);
			if (bought)
			{
				CommonUtils.SafeInvoke(startBuy);
				// Real time is used so the wait does not depend on Time.timeScale; with _minDelay
				// at 0 the loop ends at once.
				float endTime = Time.realtimeSinceStartup + _minDelay;
				while (Time.realtimeSinceStartup < endTime)
				{
					yield return null;
				}
			}
			_buying = false;
			OnBehaviourUpdated();
			if (bought)
			{
				CommonUtils.SafeInvoke(itemBought);
			}
			yield break;
		}

		protected override void OnClear()
		{
			_buying = false;
			// Clearing stops a purchase in progress, so startBuy can have fired with no itemBought
			// following.
			StopAllCoroutines();
		}
	}
}
