/*
 * Player profile decoded from a server JSON object for leaderboards; every missing key falls back
 * to an empty string or 0. userAvatar is not filled by Decode.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Vellatix.Json;

namespace Vellatix.Dirt
{
    public class GameServerProfileRating : IJsonDecoding
    {
        public string serverId;
        public string[] identities;
        public int rating;
        public int level;
        public string userName;
        public AvatarInfo userAvatar;
        public string countryCode;

        public void Decode(IDictionary<string, object> hash)
        {
            serverId = hash.GetString("_id", string.Empty);
            identities = hash.GetEnumerable<string>("ids").ToArray();
            // Rating comes from the globalRating key, and level comes from the ProfileLevel@count
            // counter key.
            rating = hash.GetInt32("globalRating", 0);
            level = hash.GetInt32("ProfileLevel@count", 0);
            userName = hash.GetString("userName", string.Empty);
            countryCode = hash.GetString("countryCode", string.Empty);
        }
    }
}
