/*
 * Read-only view of the local player's profile. Each value is pulled on demand from ServerProfile,
 * LocalPlayerData or Profile, so the view holds no state of its own.
 */
namespace Vellatix.Dirt
{
	public class GUIViewProfile : GUIView
	{
		public string profileId { get { return AppModules.GetInstance<ServerProfile>().serverId; } }

		public IUserDataDetails userData { get { return LocalPlayerData.instance; } }

		public string userName {get { return Profile.instance.userName; } }

		public AvatarInfo profileAvatarInfo {get { return Profile.instance.userAvatarInfo; } }

		public ProfileBackgroundInfo profileBackgroundInfo {get { return Profile.instance.profileBackgroundInfo; } }

		public bool banned { get { return AppModules.GetInstance<ServerProfile>().banned; } }
	}
}
