/*
 * Presents a RidePlayerData item, the static profile of a participant such as names, avatars,
 * country, rating, rank and bike, to a list-item view. Several values pick a preferred source and
 * fall back to a second one. The fallbacks use ??, so they apply only when the first value is
 * null.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIItemViewRidePlayerData : GUIItemView
	{
		#region Properties

		#region Properties - Data

		public RidePlayerData playerData
		{
			get { return GetItem<RidePlayerData>(); }
		}

		public BikeData bikeData
		{
			get { return playerData.bikeData; }
		}

		public int bikePower
		{
			get { return bikeData.bikePower; }
		}

		public RiderData riderData
		{
			get { return playerData.riderData; }
		}
		
		public string socialUserName
		{
			get { return playerData.socialName; }
		}

		public string gameUserName
		{
			get { return playerData.userName; }
		}

		public Texture2D socialUserAvatar
		{
			get { return playerData.socialAvatar; }
		}

		public Texture2D gameUserAvatar
		{
			get { return playerData.userAvatarInfo.GetTexture(); }
		}

		/// <summary>
		/// An empty but non-null social name still wins over the game user name.
		/// </summary>
		public string userName
		{
			get { return socialUserName ?? gameUserName; }
		}

		public Texture2D userAvatar
		{
			// The game avatar's GetTexture is called only when the social avatar is null.
			get { return socialUserAvatar ?? gameUserAvatar; }
		}

		public CountryInfo country
		{
			// A player with no country shows the profile's default country.
			get { return playerData.country ?? defaultCountry; }
		}

		public CountryInfo defaultCountry
		{
			get { return Profile.instance.defaultCountry; }
		}

		public int rating
		{
			get { return playerData.rating; }
		}

		public PlayerRankInfo rank
		{
			get { return playerData.rank; }
		}

        public int profileLevel
        {
            get { return playerData.level; }
        }
        
        public ProfileBackgroundInfo profileBackground
		{
			get { return playerData.profileBackgroundInfo; }
		}

		public BikeInfo bikeInfo
		{
			get { return playerData.bikeData.info; }
		}

		public SmilePackInfo smilesPackInfo
		{
			get { return playerData.smilesPackInfo; }
		}

		#endregion

		#endregion
	}
}
