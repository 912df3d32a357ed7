/*
 * Base middleware whose asynchronous pre- and post-process hooks by default call back at once with
 * the result of the immediate variants, which report success. Subclasses may override either level
 * and may opt out after an error or timeout.
 */
using System;
using UnityEngine;

namespace Vellatix.Server
{
	public class ServerMiddleware : MonoBehaviour
	{
		public virtual bool skipOnError { get { return false; } }
		public virtual bool skipOnTimeout { get { return false; } }

		// Happen before execute command.
		public virtual void PreProcess(ServerCommand command, Action<bool> callback)
		{
			callback(PreProcessImmediate(command));
		}

		protected virtual bool PreProcessImmediate(ServerCommand command)
		{
			return true;
		}

		// Happen after command execution.
		public virtual void PostProcess(ServerCommand command, Action<bool> callback)
		{
			callback(PostProcessImmediate(command));
		}

		protected virtual bool PostProcessImmediate(ServerCommand command)
		{
			return true;
		}
	}
}
