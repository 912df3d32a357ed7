/*
 * While enabled, listens for lockable item changes; for menu elements with useTutorial set it
 * queues the unlock popup, then raises the static menuUnlocked event. Other lockables and menus
 * without the tutorial flag are ignored.
 */
namespace Vellatix.Dirt
{
	using System;
	using UnityEngine;

	public class CheckUnlockMenu : MonoBehaviour
	{
		public static event Action<GUIFrameMenuElementInfo> menuUnlocked;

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
			var menu = item as GUIFrameMenuElementInfo;
			if (menu == null || !menu.useTutorial)
			{
				return;
			}

			var queue = AppModules.GetInstance<UnlocksQueue>();
			queue.AddUnlock(new UnlockShowData {popup = unlockPopup, item = menu});

			CommonUtils.SafeInvoke(menuUnlocked, menu);
		}
	}
}
