// Stands in for the game's own server (not the game's code): runs Server on 127.0.0.1 at the port
// given as the first argument, else GAME_SERVER_PORT, else 7777, until the process is ended.
using System;
using System.Threading;

namespace GameServerStandIn
{
	public static class Program
	{
		public const int DefaultPort = 7777;

		public static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out int p) ? p : DefaultPort;
			var server = new Server { log = Console.WriteLine };
			server.Start(port);
			Console.WriteLine("Stand-in game server on 127.0.0.1:" + server.port);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
