/*
 * Shows one forced popup for each queued purchase reward, in turn, until the purchases reward
 * queue is empty.
 */
using System.Collections;

namespace Vellatix.Dirt.Actions
{
	public class AppActionShowIAPRewards : AppActionCoroutine
	{
		public GUIPopupInfo popupInfo;

		protected override IEnumerator C_Action()
		{
			var purchases = AppModules.GetInstance<GamePurchases>();
			var profileRewards = AppModules.GetInstance<ProfileRewards>();
			var guiModule = GUIPopups.instance;
			while (purchases.iapRewards.Count > 0)
			{
				var rewardTarget = purchases.iapRewards.Dequeue();
				yield return guiModule.Show(popupInfo, ShowOptions.Force, rewardTarget);
				// Waiting until the popup hides before taking the next reward keeps the popups
				// strictly one after another.
				while (!guiModule.IsHided(popupInfo))
				    yield return 0;
			}
		}
	}
}
