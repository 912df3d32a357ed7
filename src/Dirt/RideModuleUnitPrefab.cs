/*
 * Spawns the configured prefab at the unit of each player whose type is listed whenever the ride
 * reports units created. Players already seen are remembered, so a repeated event does not spawn a
 * second copy for them.
 */
using System.Collections.Generic;

namespace Vellatix.Dirt {
	using static DB;
	using UnityEngine;

	public class RideModuleUnitPrefab : MonoBehaviour {

		void OnEnable() {
			Ride.unitsCreated += OnUnitsCreated;
		}
		
		void OnDisable() {
			Ride.unitsCreated -= OnUnitsCreated;
		}

		void OnUnitsCreated() {
			var players = Ride.instance.players;

			foreach (var player in players) {
				// The player's type must be listed, and the player must not have been present in
				// an earlier call.
				if (playerTypes.Contains(player.playerType) && !_players.Contains(player)) {
					prefab.Instantiate(go => go.transform.ResetPRS(player.unit.transform));
				}
			}

			_players.SetItems(players);
		}

		public RidePlayerType[] playerTypes;
		public GameObject prefab;

		List<IRidePlayer> _players = new List<IRidePlayer>();
	}
}
