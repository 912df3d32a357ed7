/*
 * After a response, fails the command with ErrorCode 3 when its result lacks any key listed in its
 * "output" option. It logs the first missing key; commands that have failed or timed out skip this
 * check.
 */
using Vellatix.Json;
using Vellatix.Server;

namespace Vellatix.Dirt
{
	public class MiddlewareCheckOutput:ServerMiddleware
	{
		public const int ErrorCode=3;

		public override bool skipOnError
		{
			get
			{
				return true;
			}
		}

		public override bool skipOnTimeout
		{
			get
			{
				return true;
			}
		}

		protected override bool PostProcessImmediate(ServerCommand command)
		{
			var options=command.options;
			foreach(var neededArg in options.GetEnumerable<string>(JsonValuesUtils.ConvertToString,"output"))
			{
				if(!command.result.ContainsKey(neededArg))
				{
					UnityEngine.Debug.LogWarning("No output arg: "+neededArg);
					command.SetErrorCode(ErrorCode);
					return false;
				}
			}
			return true;
		}
	}
}
