/*
 * Mutable state of one server command, shared by the caller, the server pipeline and middleware.
 * Its inputs and callbacks are set before start, and its progress, result and error flags are
 * filled in as it runs.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace Vellatix.Server
{
	public class ServerCommand
	{
		public readonly string guid = Guid.NewGuid().ToString();

		public string commandName;
		public IDictionary<string, object> options;
		public IDictionary<string, object> data;
		public float maxTime;
		public Action callback;
		public Action<ServerCommand> argumentedCallback;
		public Func<Coroutine> start;
		public bool done;
		public bool timeout;
		public bool finished;
		public IDictionary<string, object> result;
		public bool hasError;
	}
}
