/*
 * While enabled, listens for lockable item changes; for bike point slots it queues the unlock
 * popup, then raises the static bikePointSlotUnlocked event. Any other lockable type is ignored,
 * and a disabled component receives nothing.
 */
namespace Vellatix.Dirt
{
	using System;
	using UnityEngine;

	public class CheckUnlockBikePoints : MonoBehaviour
	{
		public static event Action<BikePointSlotInfo> bikePointSlotUnlocked;

		public GUIPopupInfo unlockPopup;

		private void OnEnable()
		{
			CheckItemEvents<ILockable>.itemChanged += OnItemUnlocked;
		}

		private void OnDisable()
		{
			CheckItemEvents<ILockable>.itemChanged -= OnItemUnlocked;
		}

		private void OnItemUnlocked(ILockable item)
		{
			var slot = item as BikePointSlotInfo;
			if (slot == null)
			{
				return;
			}

			var queue = AppModules.GetInstance<UnlocksQueue>();
			queue.AddUnlock(new UnlockShowData {popup = unlockPopup, item = item});

			CommonUtils.SafeInvoke(bikePointSlotUnlocked, slot);
		}
	}
}
