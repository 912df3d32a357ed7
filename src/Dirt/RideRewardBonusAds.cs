/*
 * Claims an extra ride reward by showing an ad tied to a server command. A successful result
 * stores the filtered currencies, sets bonusClaimed and raises bonusClaimedEvent, and
 * Ride.clearState resets both values.
 */
using System;
using UnityEngine;
using Vellatix.Client;
using Vellatix.Dirt.Ads;
using Vellatix.Server;

namespace Vellatix.Dirt
{
	public class RideRewardBonusAds : MonoBehaviour
	{
		public static event Action bonusClaimedEvent;

		public AdsTargetInfo adsTargetInfo;

		public bool bonusClaimed { get; private set; }

		public CurrencyRewardData[] rewardCurrencies { get; private set; }

		private void OnEnable()
		{
			Ride.clearState += OnClearState;
		}

		private void OnDisable()
		{
			Ride.clearState -= OnClearState;
		}

		private void OnClearState()
		{
			bonusClaimed = false;
			rewardCurrencies = null;
		}

		public void GetBonus()
		{
			var gameAds = AppModules.GetInstance<GameAds>();
			var command = GameServer.instance.CreateCommand(adsTargetInfo.commandInfo);
			// The callback is set before ShowAds. A failed result leaves bonusClaimed and
			// rewardCurrencies unchanged.
			command.callback = () =>
			{
				if (command.GetResultFlag())
				{
					rewardCurrencies = RideReward.GetResultRewards(command.result);
					bonusClaimed = true;
					bonusClaimedEvent.SafeInvoke();
				}
			};
			gameAds.ShowAds(adsTargetInfo, command);
		}
	}
}
