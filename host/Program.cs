using System;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Host
{
	// The start: does the engine's part and no more. Args: --seconds N (default: until Application.Quit),
	// --resources DIR (default: the Resources folder beside the program), --start PATH (the start prefab, default "Start").
	public static class Program
	{
		public static int Main(string[] args)
		{
			float seconds = float.PositiveInfinity;
			string resources = Path.Combine(AppContext.BaseDirectory, "Resources");
			string start = "Start";
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				switch (args[i])
				{
					case "--seconds": seconds = float.Parse(args[i + 1], CultureInfo.InvariantCulture); break;
					case "--resources": resources = args[i + 1]; break;
					case "--start": start = args[i + 1]; break;
					default: Console.Error.WriteLine("Unknown argument " + args[i]); return 2;
				}
			}
			EngineHost.SetResourcesFolder(resources);
			if (EngineHost.Instantiate(start) == null)
			{
				Console.WriteLine("No start prefab \"" + start + "\" in " + resources + ": nothing to run.");
				return 0;
			}
			EngineHost.Run(seconds);
			return 0;
		}
	}
}
