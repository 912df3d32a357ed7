using System;
using System.Collections;
using System.Collections.Generic;
using Vellatix.Server;

namespace Vellatix.Dirt.Server
{
	/// <summary>
	/// Runs commands whose info has lockQueue one at a time, in the order they started: each
	/// waits until the one before it has finished.
	/// </summary>
	public class MiddlewareLockQueue : ServerMiddleware
	{
		readonly List<ServerCommand> _queue = new List<ServerCommand>();

		static bool IsLocked(ServerCommand command)
		{
			GameServerCommandInfo info = command.GetServerCommandInfo();
			return info != null && info.lockQueue;
		}

		public override void PreProcess(ServerCommand command, Action<bool> callback)
		{
			if (!IsLocked(command))
			{
				callback(true);
				return;
			}
			_queue.Add(command);
			StartCoroutine(C_WaitTurn(command, callback));
		}

		IEnumerator C_WaitTurn(ServerCommand command, Action<bool> callback)
		{
			while (_queue[0] != command)
			{
				yield return 0;
			}
			callback(true);
		}

		protected override bool PostProcessImmediate(ServerCommand command)
		{
			_queue.Remove(command);
			return true;
		}
	}
}
