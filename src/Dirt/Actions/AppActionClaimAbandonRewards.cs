/*
 * Coroutine that claims the pending ProfileRewards targets in turn: it shows each target's slots,
 * waits for the popup to close, then continues to the next target. It stops once no target remains
 * or once a target cannot continue, so a stuck target does not loop forever.
 */
using System.Collections;

namespace Vellatix.Dirt.Actions
{
	public class AppActionClaimAbandonRewards : AppActionCoroutine
	{
		protected override IEnumerator C_Action()
		{
			var profileRewards = AppModules.GetInstance<ProfileRewards>();
			var hasError = false;

			while (profileRewards.currentTarget != null && !hasError)
			{
				RewardTarget target = profileRewards.currentTarget;

				if (target.slots.Any())
				{
					yield return profileRewards.ShowRewards(target);

					while (profileRewards.rewardsPopupShowed)
						yield return 0;
				}

				if (target.canContinue)
				{
					profileRewards.ContinueCurrentRewards();

				} else {
					hasError = true;
				}
			}
		}
	}
}
