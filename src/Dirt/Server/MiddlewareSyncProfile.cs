using Vellatix.Json;
using Vellatix.Server;

namespace Vellatix.Dirt.Server
{
	/// <summary>
	/// Merges the profile changes a result carries under "profileData" (item@field keys) into
	/// the logged-in profile, then reloads the profile unless the command has customReload.
	/// </summary>
	public class MiddlewareSyncProfile : ServerMiddleware
	{
		public override bool skipOnTimeout
		{
			get
			{
				return true;
			}
		}

		protected override bool PostProcessImmediate(ServerCommand command)
		{
			ServerProfile serverProfile = AppModules.GetInstance<ServerProfile>();
			// The login result carries the whole profile; login itself loads it.
			if (command.result == null || !command.result.ContainsKey("profileData") || !serverProfile.isLoggedIn)
			{
				return true;
			}
			serverProfile.SyncChanges(command.result.GetChildOrCreate("profileData"));
			GameServerCommandInfo info = command.GetServerCommandInfo();
			if (info == null || !info.customReload)
			{
				serverProfile.ReloadProfile();
			}
			return true;
		}
	}
}
