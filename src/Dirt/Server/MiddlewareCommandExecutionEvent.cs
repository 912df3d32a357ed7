/*
 * Raises static events around each command that has a GameServerCommandInfo: started before it
 * runs, then finished after it, followed by one of succeeded or failed. Commands without info
 * raise nothing.
 */
using System;
using Vellatix.Server;

namespace Vellatix.Dirt.Server
{
	/// <summary>
	/// Tells listeners when a command made from a GameServerCommandInfo starts, finishes, and then
	/// whether it succeeded or failed.
	/// </summary>
	public class MiddlewareCommandExecutionEvent : ServerMiddleware
	{
		public static event Action<GameServerCommandInfo> commandStarted;
		public static event Action<GameServerCommandInfo> commandFinished;
		public static event Action<GameServerCommandInfo> commandFailed;
		public static event Action<GameServerCommandInfo> commandSucceed;

		/// <summary>
		/// Kept false so the post step still reports commands that ended with an error.
		/// </summary>
		public override bool skipOnError { get { return false; } }

		protected override bool PreProcessImmediate(ServerCommand command)
		{
			var info = command.GetServerCommandInfo();
			if (info != null)
				commandStarted.SafeInvoke(info);
			return true;
		}

		protected override bool PostProcessImmediate(ServerCommand command)
		{
			var info = command.GetServerCommandInfo();
			if (info != null)
			{
				commandFinished.SafeInvoke(info);
				// Success needs both no error and a true result flag; a command with no error
				// whose result flag is false still counts as failed.
				if (!command.hasError && command.GetResultFlag())
					commandSucceed.SafeInvoke(info);
				else
					commandFailed.SafeInvoke(info);
			}
			return true;
		}
	}
}
