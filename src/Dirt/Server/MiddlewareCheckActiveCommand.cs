/*
 * Blocks overlapping foreground sync commands. The counter rises before each such command that is
 * not already in error and falls after each one, clamped so it never drops below 0. A second
 * command arriving while one is active fails with ErrorCode 1.
 */
using Vellatix.Server;
using UnityEngine;

namespace Vellatix.Dirt.Server
{
	public class MiddlewareCheckActiveCommand:ServerMiddleware
	{
		public const int ErrorCode=1;
		int _activeCommands;

		protected override bool PreProcessImmediate(ServerCommand command)
		{
			if(!command.GetSyncFlag() || command.GetBackgroundFlag())
			{
				return true;
			}
			if(command.hasError)
			{
				return true;
			}
			_activeCommands=Mathf.Max(_activeCommands,0)+1;
			if(_activeCommands>1)
			{
				command.SetErrorCode(ErrorCode);
				return false;
			}
			return true;
		}

		protected override bool PostProcessImmediate(ServerCommand command)
		{
			if(!command.GetSyncFlag() || command.GetBackgroundFlag())
			{
				return true;
			}
			_activeCommands=Mathf.Max(_activeCommands,1)-1;
			return true;
		}
	}
}
