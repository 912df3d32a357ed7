/*
 * Room settings for a ride: BaseRideRoom prefab, ride type id, ride and minimum player count.
 */
using Vellatix;
using Vellatix.Photon;

namespace Vellatix.Dirt
{
	[DBPrefab(typeof(BaseRideRoom))]
	public class RideRoomInfo : GameRoomInfo
	{
		public int rideTypeId;

		public RideInfo rideInfo;

		public int minPlayers = 1;
	}
}
