using System;
using System.Collections.Generic;

namespace Vellatix
{
	/// <summary>
	/// The receivers bound to one data source; Update refreshes the enabled ones in priority
	/// order (lower first). Destroyed receivers are dropped on the way.
	/// </summary>
	[Serializable]
	public class DataEventReceivers
	{
		readonly List<IDataReceiver> _receivers = new List<IDataReceiver>();
		bool _sorted = true;

		public int Count
		{
			get { return _receivers.Count; }
		}

		public void Add(IDataReceiver receiver)
		{
			if (receiver != null && !_receivers.Contains(receiver))
			{
				_receivers.Add(receiver);
				_sorted = false;
			}
		}

		public void Remove(IDataReceiver receiver)
		{
			_receivers.Remove(receiver);
		}

		public void Update()
		{
			if (!_sorted)
			{
				// Stable, so receivers of equal priority keep their subscription order.
				var sorted = new List<IDataReceiver>(_receivers);
				_receivers.Clear();
				_receivers.AddRange(System.Linq.Enumerable.OrderBy(sorted, r => r.priority));
				_sorted = true;
			}

			// A copy, since a receiver may subscribe or unsubscribe while it updates.
			foreach (var receiver in _receivers.ToArray())
			{
				var component = receiver as UnityEngine.Object;
				if (!ReferenceEquals(component, null) && component == null)
				{
					_receivers.Remove(receiver);
					continue;
				}

				if (receiver.receiverEnabled)
				{
					receiver.UpdateReceiver();
				}
			}
		}
	}
}
