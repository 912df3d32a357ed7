/*
 * Exposes the RideReward and RideRewardBonusAds modules of the current ride to a rewards panel,
 * along with the rewards list, rating delta and bonus state. It refreshes when local rewards
 * arrive or an ad bonus is claimed. GetBonus forwards to the bonus module.
 */
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt
{
	public class GUIViewRideRewards : GUIView
	{
		public Ride ride
		{
			get { return Ride.instance; }
		}

		public RideReward rideReward
		{
			get { return Ride.GetModule<RideReward>(); }
		}

		public RideRewardBonusAds rideRewardBonus
		{
			get { return Ride.GetModule<RideRewardBonusAds>(); }
		}

		public RewardTarget rewardTarget 
		{
			get { return rideReward.rideRewardTarget; }
		}

		public CurrencyRewardData[] rewards
		{
			// Falls back to an empty array when the module is missing, so emptyRewards is true in
			// that case.
			get { return rideReward != null ? rideReward.rewardCurrencies : ArrayUtils.EmptyArray<CurrencyRewardData>(); }
		}

		public bool emptyRewards
		{
			get { return !rewards.Any(); }
		}

		public bool hasRewards
		{
			get { return rideReward != null && rideReward.rewardLoaded; }
		}

		public int ratingDelta
		{
			get { return rideReward != null ? rideReward.ratingDelta : 0; }
		}

		public bool hasRewardBonus
		{
			// True only after the bonus has actually been claimed, not merely when the bonus
			// module exists.
			get { return rideRewardBonus != null && rideRewardBonus.bonusClaimed; }
		}

		#region Behaviour

		private void OnEnable()
		{
			RideReward.localPlayerGetRewards += OnBehaviourUpdated;
			RideRewardBonusAds.bonusClaimedEvent += OnBehaviourUpdated;
		}

		private void OnDisable()
		{
			RideReward.localPlayerGetRewards -= OnBehaviourUpdated;
			RideRewardBonusAds.bonusClaimedEvent -= OnBehaviourUpdated;
		}

		#endregion

		#region GUI

		public void GetBonus()
		{
			rideRewardBonus.GetBonus();
		}

		#endregion
	}
}
