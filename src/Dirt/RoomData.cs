/*
 * Room description decoded from the server's start-ride message; levelEntry is not in the JSON and
 * is filled in by ServerMatchmaking after decoding.
 */
using Vellatix;
using Vellatix.Json;
using System;
using System.Collections.Generic;

namespace Vellatix.Dirt
{
	public class RoomData : IJsonDecoding
	{
		public string roomId;

		public RidePlayerData[] users;
	
		public RidePlayerData[] bots;

		public float[] botDifficults;

		public DateTime createdAt;

		public float waitUsersTime;

		public string trackString;

		public string masterId;

		public IPlayableBaseEntry levelEntry;

		public RoomData() 
		{

		}

		void IJsonDecoding.Decode(IDictionary<string, object> jsonObject) 
		{
			roomId = jsonObject.GetString("roomId", string.Empty);
			trackString = jsonObject.GetString("track", string.Empty);
			users = LinqReplacement.ToArray(jsonObject.GetDecodings<RidePlayerData>("users"));
			bots = LinqReplacement.ToArray(jsonObject.GetDecodings<RidePlayerData>("bots"));
            // One difficulty per child object of the same "bots" array, with 0 when "difficult" is
            // absent.
            botDifficults = LinqReplacement.ToArray(
                    LinqReplacement.Select(JsonValuesUtils.GetChildren<IDictionary<string, object>>(jsonObject, "bots"), jo => JsonValuesUtils.GetSingle(jo, "difficult", 0f))
                );
            // A missing "createdAt" falls back to the current server time; missing strings become
            // empty and a missing waitUsersTime becomes 0.
            createdAt = jsonObject.GetDateTime("createdAt", SyncTime.serverTimer.now);
            waitUsersTime = jsonObject.GetSingle("waitUsersTime", 0f);
            masterId = jsonObject.GetString("masterId", string.Empty);
        }
    }
}
