/*
 * Shows the current queued unlock in its popup, forced and with the unlocked item as argument,
 * removes it from the queue, and waits until that popup closes. Because of showedOnce, each run
 * shows at most one unlock.
 */
using System.Collections;
using UnityEngine;

namespace Vellatix.Dirt.Actions
{
	public class AppActionCheckUnlocks : AppActionCoroutine
	{
		protected override IEnumerator C_Action()
		{
			var unlocksModule = AppModules.GetInstance<UnlocksQueue>();

			bool showedOnce = false;
			
			while (unlocksModule.hasUnlocks && !showedOnce)
			{
				var unlockData = unlocksModule.GetCurrentUnlock();

				yield return GUIPopups.instance.Show(unlockData.popup, ShowOptions.Force, unlockData.item);

				unlocksModule.ClearCurrentUnlock();

				while (GUIGame.IsPopupShowed(unlockData.popup))
				{
					yield return 0;
				}

				showedOnce = true;
			}
		}
	}
}
