/*
 * Holds the room type id and player cap for one room kind as a database item.
 */
using UnityEngine;

namespace Vellatix.Photon
{
	[DBPrefab(typeof(GameRoom))]
	public class GameRoomInfo : DBItem
	{
		public int roomTypeId;
		public int maxPlayers;
	}
}
