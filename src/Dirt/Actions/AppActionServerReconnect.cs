/*
 * Asks the game server to reconnect and stays executed while the server reports it is still
 * connecting.
 */
using System.Collections;
using Vellatix.Composition;
using UnityEngine;

namespace Vellatix.Dirt.Actions
{
	public class AppActionServerReconnect : AppActionCoroutine
	{
		protected override IEnumerator C_Action()
		{
			var server = GameServer.instance;
			server.Reconnect();
			while (server != null && server.connecting)
				yield return 0;
		}
	}
}
