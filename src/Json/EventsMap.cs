using System;
using System.Collections.Generic;

namespace Vellatix.Json
{
	/// <summary>
	/// Receivers grouped by key: Invoke(key, arg) calls only the receivers added for that key.
	/// </summary>
	public class EventsMap<TKey, TArg>
	{
		private readonly Dictionary<TKey, Action<TArg>> _receivers = new Dictionary<TKey, Action<TArg>>();

		public void AddReceiver(TKey key, Action<TArg> receiver)
		{
			_receivers[key] = _receivers.GetValue(key) + receiver;
		}

		public void RemoveReceiver(TKey key, Action<TArg> receiver)
		{
			Action<TArg> receivers = _receivers.GetValue(key) - receiver;
			if (receivers != null)
			{
				_receivers[key] = receivers;
			}
			else
			{
				_receivers.Remove(key);
			}
		}

		public void Invoke(TKey key, TArg arg)
		{
			_receivers.GetValue(key).SafeInvoke(arg);
		}
	}
}
