/*
 * First-in, first-out queue of pending unlock popups: checkers add entries, and a consumer reads
 * and removes the head.
 */
namespace Vellatix.Dirt
{
	using System.Collections.Generic;
	using UnityEngine;

	public class UnlocksQueue : MonoBehaviour
	{
		private Queue<UnlockShowData> _queue = new Queue<UnlockShowData>();

		public bool hasUnlocks { get { return _queue.Count > 0; } }

		/// <summary>
		/// Peek and Dequeue throw on an empty queue, so check hasUnlocks first.
		/// </summary>
		public UnlockShowData GetCurrentUnlock()
		{
			return _queue.Peek();
		}

		public void ClearCurrentUnlock()
		{
			_queue.Dequeue();
		}

		public void AddUnlock(UnlockShowData data)
		{
			_queue.Enqueue(data);
		}
	}

	public class UnlockShowData
	{
		public GUIPopupInfo popup;
		public object item;
	}
}
