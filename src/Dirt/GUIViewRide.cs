/*
 * Main in-ride view that exposes the current Ride's players and start state, and routes exit and
 * restart requests to it. It refreshes when the ride pre-starts, starts, or creates its units.
 */
using Vellatix.NGUI;
using UnityEngine;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Vellatix.Dirt
{
	public class GUIViewRide : GUIView, ICustomFrameBack
	{
		public Ride ride
		{
			get { return Ride.instance; }
		}

		public ReadOnlyCollection<IRidePlayer> players
		{
			// Wraps the ride's list, so the view cannot add or remove players.
			get { return ride.players.AsReadOnly(); }
		}

		public IRidePlayer localPlayer
		{
			get { return ride.localPlayer; }
		}

		public bool rideStarted
		{
			get { return ride.isRideStarted; }
		}

		public bool rideFullyStarted
		{
			// The ride can be started while the countdown is still running, so this also requires
			// no time left before start.
			get { return rideStarted && ride.timeBeforeStart <= 0; }
		}

		public bool canRestart
		{
			get
			{
				var module = Ride.GetModule<RideRestartModule>();
				// A RideRestartModule, when present, decides whether a restart is allowed;
				// otherwise the ride's own flag is used.
				return module != null ? module.canRestart : ride.canRestart;
			}
		}

		#region ICustomFrameBack

		/// <summary>
		/// The back action always exits the ride and reports true.
		/// </summary>
		public bool CustomBack()
		{
			G_Exit();

			return true;
		}

		#endregion

		#region GUI handlers

		public void G_Exit()
		{
			ride.Exit();
		}

		public void DefaultExit()
		{
			// Exits toward the first RideExitTargetInfo in the database flagged isDefault.
			ride.Exit(DB.GetItems<RideExitTargetInfo>().FirstOrDefault(i => i.isDefault));
		}

		public void Restart()
		{
			ride.Restart();
		}

		#endregion

		#region Behaviour

		private void OnEnable()
		{
			Ride.ridePreStart += OnBehaviourUpdated;
			Ride.rideStart += OnBehaviourUpdated;
			Ride.unitsCreated += OnBehaviourUpdated;
		}

		private void OnDisable()
		{
			Ride.ridePreStart -= OnBehaviourUpdated;
			Ride.rideStart -= OnBehaviourUpdated;
			Ride.unitsCreated -= OnBehaviourUpdated;
		}

		#endregion
	}
}
