/*
 * Wraps a PhotonPlayer for the room roster, forwarding identity fields to it and adding an
 * isConnected flag that GameRoom sets and clears.
 */
using UnityEngine;

namespace Vellatix.Photon
{
	public class RoomPlayer
	{
		public readonly PhotonPlayer photonPlayer;

		public bool isConnected;
		public int photonPlayerId { get { return photonPlayer.ID; } }
		public string userName { get { return photonPlayer.name; } }
		public bool isLocal { get { return photonPlayer.isLocal; } }
		public bool isMaster { get { return photonPlayer.isMasterClient; } }

		public RoomPlayer(PhotonPlayer photonPlayer)
		{
			this.photonPlayer = photonPlayer;
		}
	}
}
