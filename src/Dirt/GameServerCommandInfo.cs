/*
 * Server command records that GameServer.CreateCommand reads to build a ServerCommand: a name, an
 * optional context, required input and output keys, and behavior flags.
 */
using Vellatix.Server;

namespace Vellatix.Dirt
{
	public class GameServerCommandContextInfo:DBItem
	{
		public string server;
		public string handler;
	}

	public class GameServerCommandInfo:DBItem
	{
		public string commandName;

		public GameServerCommandContextInfo contextInfo;
		
		public string[] input;
		public string[] output;

		public bool lockQueue;
		public bool requireLogin;
		public bool sync;
		public bool customReload = false;
		public bool background;
		public bool loadingScreen;
		public bool checkResult;
		/// <summary>
		/// Can only lengthen a command's time limit beyond GameServer.timeout.
		/// </summary>
		public float customTimeout;
	}
}
