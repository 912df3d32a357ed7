/*
 * Measures round-trip time for each command by storing the send time before it goes out and
 * writing the elapsed seconds to queryTime afterwards. For example, a command sent at 12.5 and
 * finished at 13.1 gives 0.6.
 */
using Vellatix.Server;
using UnityEngine;
using Vellatix.Json;

namespace Vellatix.Dirt
{
	public class MiddlewareCheckDelay:ServerMiddleware
	{
		protected override bool PreProcessImmediate(ServerCommand command)
		{
			command.options.Set("sendTime",Time.realtimeSinceStartup);
			return true;
		}

		protected override bool PostProcessImmediate(ServerCommand command)
		{
			var options=command.options;
			float sendTime=options.GetSingle("sendTime",0);
			options.Set("queryTime",Time.realtimeSinceStartup-sendTime);
			return true;
		}
	}
}
