/*
 * Exposes the local player through IUserDataDetails by reading Profile, ServerProfile and
 * GlobalRankedLevels on every property access, so nothing is cached and each read shows the
 * current profile.
 */
namespace Vellatix.Dirt
{
	/// <summary>
	/// The local player as user data, read live from the profile.
	/// </summary>
	public class LocalPlayerData : IUserDataDetails
	{
		public static readonly LocalPlayerData instance = new LocalPlayerData();

		/// <summary>
		/// Private, so code outside the class creates none and instance is the shared object.
		/// </summary>
		LocalPlayerData()
		{
		}

		static Profile profile
		{
			get { return Profile.instance; }
		}

		public string id { get { return AppModules.GetInstance<ServerProfile>().serverId; } }
		public string name { get { return profile.userName; } }
		public AvatarInfo avatar { get { return profile.userAvatarInfo; } }
		/// <summary>
		/// Always null; the avatar is given by avatar instead.
		/// </summary>
		public string avatarUrl { get { return null; } }
		public CountryInfo country { get { return profile.country; } }
		public int rating { get { return AppModules.GetInstance<GlobalRankedLevels>().globalRating; } }
		public BikeData bikeData { get { return profile.bikeData; } }
		public RiderData riderData { get { return profile.riderData; } }
		public ProfileBackgroundInfo profileBackground { get { return profile.profileBackgroundInfo; } }
		public ProfileAnimationInfo profileAnimation { get { return profile.profileAnimationInfo; } }
		public SmilePackInfo smilesPack { get { return profile.smilesPackInfo; } }
	}
}
