/*
 * Gives typed access to the current GameRoom for rides: instance and info cast the base members to
 * ride types. While the room is enabled, every Photon event is relayed through the static
 * eventCall with its code, content and sender id.
 */
using System;
using UnityEngine;
using Vellatix.Photon;
using ExitGames.Client.Photon;

namespace Vellatix.Dirt {
	public class BaseRideRoom : GameRoom {
		public new static BaseRideRoom instance {
			get { return (BaseRideRoom) GameRoom.instance; }
		}

		public new RideRoomInfo info {
			get { return (RideRoomInfo) base.info; }
		}

		public int minPlayersCount {
			get { return info.minPlayers; }
		}

		public static event Action<byte, object, int> eventCall;

		protected virtual void OnEnable() {
			PhotonNetwork.OnEventCall += OnEventCall;
		}

		protected virtual void OnDisable() {
			PhotonNetwork.OnEventCall -= OnEventCall;
		}

		private void OnEventCall(byte eventCode, object content, int senderId) {
			CommonUtils.SafeInvoke(eventCall, eventCode, content, senderId);
		}
	}
}
