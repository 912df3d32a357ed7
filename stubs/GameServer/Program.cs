// Stands in for the game's own server (not the game's code): a plain console program.
using System;

namespace GameServerStandIn
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Console.WriteLine("stand-in game server");
			return 0;
		}
	}
}
