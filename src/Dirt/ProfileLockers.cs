/*
 * Creates one ProfileLocker instance per ProfileLockerInfo in the database and answers whether
 * lockable items are unlocked. An item is unlocked when every one of its ItemLockData entries is
 * completed. An entry is completed when its locker reports progress of at least its count, with
 * the result flipped when the locker info is inverse.
 */
using Vellatix.Json;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class ProfileLockers : MonoBehaviour
	{
		private Dictionary<ProfileLockerInfo, ProfileLocker> _lockers = new Dictionary<ProfileLockerInfo, ProfileLocker>();
		private List<ILockable> _items = new List<ILockable>();

		public ReadOnlyCollection<ILockable> items
		{
			get { return _items.AsReadOnly(); }
		}

		private void Awake()
		{
			foreach (ProfileLockerInfo lockerInfo in DB.GetItems<ProfileLockerInfo>())
			{
				ProfileLocker locker = lockerInfo.LoadPrefab<ProfileLocker>().Clone();
				locker.transform.ResetPRS(this.transform);
				locker.name = lockerInfo.name;
				this._lockers.Add(lockerInfo, locker);
			}
			this._items.SetItems(
				DB.GetItems<DBItem>().
				SelectOfType<ILockable>()
			);
		}

		public ProfileLocker GetLocker(ProfileLockerInfo info)
		{
			return this._lockers.GetValue(info);
		}

		public int GetCurrentProgress(ProfileLockerInfo lockerInfo, DBItem item)
		{
			return GetLocker(lockerInfo).GetCurrentProgress(item);
		}

		public bool IsLockItemCompleted(ItemLockData data)
		{
			ProfileLockerInfo lockerInfo = data.lockerInfo;
			int progress = GetCurrentProgress(lockerInfo, data.item);
			// Example: count 10 and progress 7 give false, or true with inverse set; progress 10
			// gives true, or false with inverse.
			return (progress >= data.count) ^ lockerInfo.inverse;
		}

		public bool IsLockItemUncompleted(ItemLockData data)
		{
			return !IsLockItemCompleted(data);
		}

		public bool IsItemUnlocked(ILockable item)
		{
			return IsItemUnlocked(item.lockItems);
		}

		public bool IsItemUnlocked(ItemLockData[] lockItems)
		{
			// Stops at the first uncompleted entry; an empty array returns true.
			for (int i = 0; i < lockItems.Length; i++)
			{
				if (this.IsLockItemUncompleted(lockItems[i]))
				{
					return false;
				}
			}
			return true;
		}

		public bool IsItemLocked(ILockable item)
		{
			return !IsItemUnlocked(item);
		}
	}
}
