/*
 * Rejects a command before sending when its data lacks any key listed in its "input" option. It
 * logs the first missing key and sets ErrorCode 2; commands that have already failed or timed out
 * skip this check.
 */
using Vellatix.Json;
using Vellatix.Server;

namespace Vellatix.Dirt
{
	public class MiddlewareCheckInput:ServerMiddleware
	{
		public const int ErrorCode=2;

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

		protected override bool PreProcessImmediate(ServerCommand command)
		{
			var options=command.options;
			foreach(var neededArg in options.GetEnumerable<string>(JsonValuesUtils.ConvertToString,"input"))
			{
				if(!command.data.ContainsKey(neededArg))
				{
					UnityEngine.Debug.LogWarning("No input arg: "+neededArg);
					command.SetErrorCode(ErrorCode);
					return false;
				}
			}
			return true;
		}
	}
}
