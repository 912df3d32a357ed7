/*
 * Exposes an item's lock state and lock requirements. G_Use either shows the lockers or, when the
 * item is unlocked, invokes the configured release messages.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIItemViewLockable : GUIDBItemView
	{
		[SerializeField]
		bool _showOnlyActiveLocker;

		[SerializeField, MessageDelegateSettings]
		MessageDelegate[] _releaseMessages;

		public ILockable lockable
		{
			get
			{
				return GetItem<ILockable>();
			}
		}

		public bool locked
		{
			get
			{
				return lockable.IsLocked();
			}
		}
		
		public bool hasLockItems
		{
			get
			{
				return lockable.lockItems.Any();
			}
		}

		public ItemLockData[] lockItems
		{
			get
			{
				return lockable.lockItems;
			}
		}

		public ItemLockData[] showedLockItems
		{
			get
			{
				// Keeps only requirements whose locker is flagged to be shown.
				return lockItems.Where(i => i.lockerInfo.show).ToArray();
			}
		}

		public void G_Use()
		{
			if(locked)
			{
				ShowLockers();
			}
			else
			{
				Release();
			}
		}
		
		/// <summary>
		/// The serialized flag decides whether only the active locker is shown or all of them.
		/// </summary>
		public void ShowLockers()
		{
			if(_showOnlyActiveLocker)
			{
				GUIGame.ShowActiveLocker(lockable);
			}
			else
			{
				GUIGame.ShowLockers(lockable);
			}
		}

		void Release()
		{
			_releaseMessages.Invoke();
		}
	}
}
