using System.Collections;
using Vellatix.Composition;
using Vellatix.Server;

namespace Vellatix.Dirt.Actions
{
	//Wait server login OR server connection. Used before menu open
	public class AppActionWaitLogin : AppActionCoroutine
	{
		protected override IEnumerator C_Action()
		{
			var profile = AppModules.GetInstance<ServerProfile>();
			var server = GameServer.instance;
			// A missing server skips the connection check, but login is still required.
			while ((server != null && !server.connected) || !profile.isLoggedIn)
				yield return 0;
		}
	}
}
