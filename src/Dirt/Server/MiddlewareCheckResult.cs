using Vellatix.Json;
using Vellatix.Server;

namespace Vellatix.Dirt.Server
{
	/// <summary>
	/// Fails a command marked checkResult whose result flag is not true.
	/// </summary>
	public class MiddlewareCheckResult : ServerMiddleware
	{
		protected override bool PostProcessImmediate(ServerCommand command)
		{
			return !command.options.GetBool("checkResult") || command.GetResultFlag();
		}
	}
}
