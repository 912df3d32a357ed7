/*
 * Base for one-shot jobs: Start runs StartJob at most once successfully, and a false result leaves
 * it restartable.
 */
using UnityEngine;

namespace Vellatix
{
	public abstract class AsyncJob : IAsyncJob
	{
		public bool started { get; private set; }
		public abstract bool done { get; }
		public bool Start()
		{
			if (started)
				return false;
			started = StartJob();
			return started;
		}

		public virtual bool StartJob()
		{
			return true;
		}
	}
}
