using System;

namespace Vellatix
{
	/// <summary>
	/// A pending operation that ends with a result passed to the callback given at Start.
	/// </summary>
	public class AsyncFunc<T>
	{
		private Action<T> _callback;

		public bool executed { get; private set; }

		public void Start(Action<T> callback)
		{
			_callback = callback;
			executed = true;
		}

		/// <summary>
		/// Ends the operation before the callback runs, so the callback may start it again.
		/// </summary>
		public void Finish(T result)
		{
			var callback = _callback;
			_callback = null;
			executed = false;
			CommonUtils.SafeInvoke(callback, result);
		}
	}
}
