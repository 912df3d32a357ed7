/*
 * Holds a ride participant's profile data, filled either from server JSON through Decode or from
 * the local Profile. The extension class also builds random bot data and partial copies.
 */
using System.Collections.Generic;
using UnityEngine;
using Vellatix.Json;
using Vellatix.Utils;

namespace Vellatix.Dirt
{
	public class RidePlayerData : IJsonDecoding
	{
		public string serverId;
		public string userName;
		public CountryInfo country;
		public BikeData bikeData;
		public RiderData riderData;
		public int level;
		public int rating;

		public Texture2D socialAvatar;
		public bool socialAvatarLoaded;

		public string socialName;
		public bool socialNameLoaded;

		public AvatarInfo userAvatarInfo;
		public ProfileBackgroundInfo profileBackgroundInfo;
		public ProfileAnimationInfo profileAnimationInfo;
		public SmilePackInfo smilesPackInfo;

		/// <summary>
		/// Computed from rating on every read, so it follows any change to rating.
		/// </summary>
		public PlayerRankInfo rank
		{
			get { return PlayerRankUtils.GetRank(rating); }
		}

		public void Decode(IDictionary<string, object> jo)
		{
			// Missing id or name become empty strings. The cosmetic lookups below receive the
			// server id together with the JSON.
			serverId = jo.GetString("id", string.Empty);
			userName = jo.GetString("name", string.Empty);
			country = jo.GetDBItem<CountryInfo>("country");

			rating = jo.GetInt32("rating");

			bikeData = jo.GetDecoding<BikeData>("bikeData");
			riderData = jo.GetDecoding<RiderData>("riderData");
			level = jo.GetInt32("level");

			userAvatarInfo = AvatarInfoUtils.GetAvatarOrDefault(jo, serverId);
			profileBackgroundInfo = ProfileBackgroundInfoUtils.GetBackgroundOrDefault(jo, serverId);
			profileAnimationInfo = ProfileAnimationInfoUtils.GetAnimationOrDefault(jo, serverId);
			smilesPackInfo = SmilesPackInfoUtils.GetSmilesPackOrDefault(jo, serverId);
		}
	}

	public static class RidePlayerDataUtils
	{
		/// <summary>
		/// Copies identity, cosmetics, country and bike data from the local profile. Rating is not
		/// set, so it stays 0 and rank is derived from 0.
		/// </summary>
		public static RidePlayerData ToRidePlayerData(this Profile profile)
		{
			var serverProfile = profile.GetComponent<ServerProfile>();
			var playerData = new RidePlayerData();
			playerData.serverId = serverProfile.serverId;
			playerData.userName = profile.userName;
			playerData.userAvatarInfo = profile.userAvatarInfo;
			playerData.profileBackgroundInfo = profile.profileBackgroundInfo;
			playerData.profileAnimationInfo = profile.profileAnimationInfo;
			playerData.smilesPackInfo = profile.smilesPackInfo;
			playerData.country = profile.country;
			playerData.bikeData = profile.bikeData;
			playerData.riderData = profile.riderData;
			playerData.level = profile.levelInfo.GetCount();

			return playerData;
		}

		/// <summary>
		/// Only a random name and the profile's default country are filled in; every other field
		/// keeps its default.
		/// </summary>
		public static RidePlayerData GeneratePlayerData()
		{
			var playerData = new RidePlayerData();
			playerData.userName = GameUtils.GenerateWord(5, 30);
			playerData.country = Profile.instance.defaultCountry;

			return playerData;
		}

		/// <summary>
		/// Carries over only name, avatar, bike data and rider data; server id, country, rating,
		/// smiles pack and the rest stay at defaults.
		/// </summary>
		public static RidePlayerData CloneRidePlayerData(this RidePlayerData playerData)
		{
			return new RidePlayerData
			{
				userName = playerData.userName,
				userAvatarInfo = playerData.userAvatarInfo,
				bikeData = playerData.bikeData,
				riderData = playerData.riderData
			};
		}
	}
}
