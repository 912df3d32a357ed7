using Vellatix.Server;

namespace Vellatix.Dirt.Server
{
	/// <summary>
	/// Refuses a command whose info has requireLogin while the profile is not logged in.
	/// </summary>
	public class MiddlewareRequireLogin : ServerMiddleware
	{
		protected override bool PreProcessImmediate(ServerCommand command)
		{
			GameServerCommandInfo info = command.GetServerCommandInfo();
			return info == null || !info.requireLogin || AppModules.GetInstance<ServerProfile>().isLoggedIn;
		}
	}
}
