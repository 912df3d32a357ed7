/*
 * Coroutine that loads server rewards and handles them front to back. Each reward first shows its
 * message popup, then the rewards popup if it carries rewards, and is then claimed on the server.
 * Every step waits until its popup has closed before going on.
 */
using System.Collections;
using System.Collections.Generic;

namespace Vellatix.Dirt.Actions
{
	public class AppActionClaimServerRewards : AppActionCoroutine
	{
		public GUIPopupInfo messagePopup;

		protected override IEnumerator C_Action()
		{
			var profileRewards = AppModules.GetInstance<ProfileRewards>();
			yield return profileRewards.LoadServerRewards();

			var serverRewards = profileRewards.currentServerRewards;
			var popups = GUIPopups.instance;
			var hasError = false;

			while (serverRewards.Count > 0 && !hasError)
			{
				ServerRewardData serverReward = serverRewards[0];

				yield return popups.Show(messagePopup, ShowOptions.Force, serverReward.text);

				while (popups.IsShowed(messagePopup))
					yield return 0;

				if (serverReward.rewards.Any())
				{
					var rewardTarget = new RewardTarget(serverReward.rewards, true, false);
					rewardTarget.itemsToContinue = serverReward.rewards.Length;

					yield return profileRewards.ShowRewards(rewardTarget);

					while (profileRewards.rewardsPopupShowed)
						yield return 0;
				}

				// A successful claim is expected to shrink currentServerRewards; if the count
				// stays the same, the loop stops instead of showing the same first entry again.
				int countBefore = serverRewards.Count;
				yield return profileRewards.ClaimServerReward(serverReward.id);
				hasError = countBefore == serverRewards.Count;
			}
		}
	}
}
