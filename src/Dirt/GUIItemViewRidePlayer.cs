/*
 * Exposes one ride participant's identity flags and live race state to a list-item view, reading
 * everything through the IRidePlayer bound as the item. Each property re-reads the player on every
 * access, so it reflects the current state. While enabled, the view listens for finish events and
 * refreshes only when the finishing player is its own.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIItemViewRidePlayer : GUIItemView
	{
		#region Properties
	
		public IRidePlayer ridePlayer
		{
			get { return GetItem<IRidePlayer>(); }
		}

		#region Properties - Player State

		public RidePlayerData playerData
		{
			get { return ridePlayer.playerData; }
		}

		public RidePlayerStateData stateData
		{
			get { return ridePlayer.stateData; }
		}

		public bool hasData
		{
			get
			{
				// Only playerData is checked; the state properties below still go through
				// stateData.
				return playerData != null;
			}
		}

		public bool isReady
		{
			get { return stateData.ready; }
		}

		public bool isLocal
		{
			get { return ridePlayer.isLocal; }
		}

		public bool isBot
		{
			get { return RidePlayerUtils.IsBot(ridePlayer); }
		}

		public bool isMe
		{
			get { return RidePlayerUtils.IsLocalPlayer(ridePlayer); }
		}
		#endregion

		#region Properties - Ride state

		public bool finished
		{
			// Needs both the finished flag and a positive ride time, so a finished flag with a
			// ride time of 0 still reads as not finished.
			get { return stateData.finished && rideTime > 0; }
		}

		public float rideTime
		{
			get { return stateData.rideTime; }
		}

		public int rideResultPosition
		{
			get { return stateData.rideResultPosition; }
		}

		public float rideProgress
		{
			get { return stateData.rideProgress; }
		}

		public int wayIndex
		{
			get { return stateData.wayIndex; }
		}

		#endregion

		#endregion

		#region Behaviour
	
		private void OnEnable()
		{
			Ride.playerFinished += OnPlayerChanged;
		}

		private void OnDisable()
		{
			Ride.playerFinished -= OnPlayerChanged;
		}

		#endregion

		#region Handlers

		/// <summary>
		/// Ride.playerFinished fires for every player, so the comparison keeps other rows from
		/// refreshing.
		/// </summary>
		private void OnPlayerChanged(IRidePlayer player)
		{
			if(ridePlayer == player)
			{
				OnBehaviourUpdated();
			}
		}

		#endregion
	}	
}
