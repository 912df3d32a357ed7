/*
 * Ride-finish screen that exposes players by finishing order, whether the local player won, and
 * the currency and rating rewards from the RideReward module. It refreshes on any player
 * finishing, on the whole ride finishing, and when local rewards arrive. Continue raises a static
 * event that any listener can subscribe to without a view instance.
 */
using UnityEngine;
using Vellatix;
using System.Collections.ObjectModel;
using System;

namespace Vellatix.Dirt
{
	public class GUIViewRideFinish : GUIView
	{
		public Ride ride
		{
			get { return Ride.instance; }
		}

		/// <summary>
		/// The event and its backing field are static, so subscribers receive Continue from
		/// whichever instance is pressed.
		/// </summary>
		public static event Action continuePressed
		{
			add { continuePressedEvent += value; }
			remove { continuePressedEvent -= value; }
		} private static event Action continuePressedEvent;

		public ReadOnlyCollection<IRidePlayer> playersByPosition
		{
			get { return ride.playersByPosition.AsReadOnly(); }
		}

		public override bool sourceEnabled
		{
			// Keeps the view disabled when there is no current ride.
			get { return base.sourceEnabled && ride != null; }
		}

		public bool localPlayerWon
		{
			get { return ride.isLocalPlayerWin; }
		}

		public RideReward rideReward
		{
			get { return Ride.GetModule<RideReward>(); }
		}

		public CurrencyRewardData[] rewards
		{
			// Returns a new empty array when the ride has no RideReward module, so callers never
			// receive null from this property.
			get { return rideReward != null ? rideReward.rewardCurrencies : new CurrencyRewardData[0]; }
		}

		public int ratingDelta
		{
			get { return rideReward != null ? rideReward.ratingDelta : 0; }
		}

		public bool hasRewards
		{
			// The module can exist before its rewards have been loaded, so both checks are
			// required.
			get { return rideReward != null && rideReward.rewardLoaded; }
		}

		public bool winRating
		{
			// A zero delta, including the no-module case, counts as winning rating.
			get { return ratingDelta >= 0; }
		}

		#region Behaviour

		protected void OnEnable()
		{
			Ride.playerFinished += OnPlayerFinished;
			Ride.rideFinish += OnRideFinish;

			RideReward.localPlayerGetRewards += OnLocalPlayerGetRewards;
		}

		protected void OnDisable()
		{
			Ride.playerFinished -= OnPlayerFinished;
			Ride.rideFinish -= OnRideFinish;

			RideReward.localPlayerGetRewards -= OnLocalPlayerGetRewards;
		}

		#endregion

		#region Handlers

		/// <summary>
		/// Any player's finish refreshes the view, since the finishing order and results may have
		/// changed.
		/// </summary>
		private void OnPlayerFinished(IRidePlayer player)
		{
			OnBehaviourUpdated();
		}

		private void OnRideFinish()
		{
			OnBehaviourUpdated();
		}

		private void OnLocalPlayerGetRewards()
		{
			OnBehaviourUpdated();
		}

		#endregion

		#region GUI

		/// <summary>
		/// SafeInvoke is used because the event may have no subscribers.
		/// </summary>
		public void Continue()
		{
			CommonUtils.SafeInvoke(continuePressedEvent);
		}

		#endregion
	}
}
