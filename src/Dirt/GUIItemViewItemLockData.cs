/*
 * Shows one lock requirement: its target item, required count, the player's current progress and
 * the title and icon. ProfileLockers supplies the progress, and the view format comes from the
 * locker component. OnUpdateItem must run before title or icon are read, because both use the
 * cached view format.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIItemViewItemLockData : GUIItemView
	{
		ProfileLockerViewFormat _viewFormat;

		public ItemLockData lockItem
		{
			get
			{
				return GetItem<ItemLockData>();
			}
		}

		public DBItem target
		{
			get
			{
				return lockItem.item;
			}
		}

		public ProfileLockerInfo lockerInfo
		{
			get
			{
				return lockItem.lockerInfo;
			}
		}

		public int targetCount
		{
			get
			{
				return lockItem.count;
			}
		}

		public int currentCount
		{
			get
			{
				return AppModules.GetInstance<ProfileLockers>().GetCurrentProgress(lockItem.lockerInfo, lockItem.item);
			}
		}

		public float currentProgress
		{
			get
			{
				// For example, current 3 of target 4 gives 0.75, and any value past the target is
				// clamped to 1. A target of 0 makes InverseLerp return 0, so currentProgressDone
				// is false even though done can be true.
				return Mathf.Clamp01(Mathf.InverseLerp(0, targetCount, currentCount));
			}
		}

		public bool currentProgressDone
		{
			get
			{
				return currentProgress >= 1;
			}
		}

		public bool done
		{
			get
			{
				return currentCount >= targetCount;
			}
		}

		public string title
		{
			get
			{
				return _viewFormat.GetTitle(lockItem);
			}
		}

		public GUITextureInfo icon
		{
			get
			{
				return _viewFormat.GetIcon(lockItem);
			}
		}

		protected override void OnUpdateItem()
		{
			// The view format is fetched again whenever the item changes, because each lock can
			// belong to a different locker.
			_viewFormat = AppModules.GetInstance<ProfileLockers>().GetLocker(lockerInfo).GetComponent<ProfileLockerViewFormat>();
		}
	}
}
