/*
 * Waits until the ride has started, then until the local player's ride progress reaches target or
 * the player finishes. It then starts targetAction, unless the ride was quit, and waits while that
 * action stays executed.
 */
using System.Collections;
using Vellatix;
using Vellatix.Dirt;
using Vellatix.Dirt.Actions;

namespace Vellatix.Dirt.Actions
{
	public class RideActionWaitLocalPlayerProgress : AppActionCoroutine
	{
		public AppAction targetAction;
		public float target;

		protected override IEnumerator C_Action()
		{
			var ride = Ride.instance;
			while (ride != null && !ride.isRideStarted)
			{
				yield return 0;
			}

			var localPlayerData = ride.SafeGet(r => r.localPlayer.stateData);
			// Checked every frame; a player who finishes short of target also ends the wait.
			while (ride != null && localPlayerData.rideProgress < target && !localPlayerData.finished)
			{
				yield return 0;
			}

			if (ride != null && !ride.isRideQuited)
			{
				targetAction.StartAction();
				while (targetAction.executed)
				{
					yield return 0;
				}
			}
		}
	}
}
