/*
 * Declares a startable job with started and done flags, plus a typed variant exposing its result.
 */
using UnityEngine;


namespace Vellatix
{
	public interface IAsyncJob 
	{
		bool started { get; }
		bool done { get; }
		bool Start();
	}

	public interface IAsyncJob<T> : IAsyncJob
	{
		T result { get; }
	}
}
