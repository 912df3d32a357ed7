/*
 * At ride start, runs one coroutine for each ghost player that replays its recorded ghost onto the
 * bike. Each coroutine waits until the countdown ends. It then moves a ghost clock forward by the
 * ride-time delta on every physics step until the player or the ride finishes.
 */
using System.Collections;

namespace Vellatix.Dirt
{
	using UnityEngine;

	public class RideGhosts : MonoBehaviour
	{
		void OnEnable()
		{
			Ride.rideStart += OnRideStart;
		}

		void OnDisable()
		{
			Ride.rideStart -= OnRideStart;
		}

		void OnRideStart()
		{
			// Starting again stops earlier replays, so no ghost is driven twice.
			StopAllCoroutines();
			foreach (var player in Ride.instance.players.SelectOfType<IRideGhost>())
			{
				StartCoroutine(C_UpdateGhost(player.ghost, player));
			}
		}

		IEnumerator C_UpdateGhost(Ghost ghost, IRidePlayer player)
		{
			var ride = Ride.instance;
			while (!ride.isRideStarted || ride.timeBeforeStart > 0f)
			{
				yield return 0;
			}

			var reader = new GhostReader(ghost);
			var ghostTime = ride.rideTime;
			var oldTime = ride.rideTime;
			while (!player.stateData.finished
					&& !Ride.instance.isRideFinished)
			{
				ghostTime += (ride.rideTime - oldTime);
				oldTime = ride.rideTime;
				if (!reader.Get(ghostTime, player.unit.bike))
				{
					// When the reader has no more data, the bike is finished after half a second
					// and all its rigidbodies are frozen half a second later.
					yield return new WaitForSeconds(0.5f);
					ride.Finish(player.unit.bike);
					yield return new WaitForSeconds(0.5f);
					player.unit.bike.GetComponentsInChildren<Rigidbody>()
							.ForEach(r =>
							{
								r.constraints = RigidbodyConstraints.FreezeAll;
							});
				}
				yield return new WaitForFixedUpdate();
			}
		}
	}
}
