using System;

namespace Host
{
	// The start: does the engine's part and no more.
	public static class Program
	{
		public static int Main(string[] args)
		{
			Console.WriteLine("The game does not start yet: the engine stand-in is coming in.");
			return 0;
		}
	}
}
