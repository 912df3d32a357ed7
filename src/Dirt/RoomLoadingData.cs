/*
 * Player lists shown while a ride loads. Decode replaces only users and bots; ServerMatchmaking
 * sets localPlayer itself and increments version.
 */
using Vellatix;
using Vellatix.Json;
using System.Collections.Generic;

namespace Vellatix.Dirt
{
	public class RoomLoadingData : IJsonDecoding
	{
		public RidePlayerData localPlayer;
		public RidePlayerData[] users;
		public RidePlayerData[] bots;
		public int version;

		public void Decode(IDictionary<string, object> jsonObject)     
		{
			users = LinqReplacement.ToArray(jsonObject.GetDecodings<RidePlayerData>("users"));
			bots = LinqReplacement.ToArray(jsonObject.GetDecodings<RidePlayerData>("bots"));
		}
	}
}
