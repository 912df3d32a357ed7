/*
 * Shows the rewards frame and then a forced rewards popup carrying the ride's reward target,
 * waiting frame by frame until the popup closes. When there is no reward target, nothing is shown.
 */
using System.Collections;
using Vellatix;
using Vellatix.Dirt;
using Vellatix.Dirt.Actions;

namespace Vellatix.Dirt.Actions
{
	public class RideActionShowRewards : AppActionCoroutine
	{
		public GUIPopupInfo rewardsPopup;
        public GUIFrameInfo rewardsFrame;

        /// <summary>
        /// False when the current ride has no RideReward module; C_Action reads that module without
        /// checking it for null.
        /// </summary>
        public override bool canStart { get { return Ride.GetModule<RideReward>() != null; } }

		protected override IEnumerator C_Action()
		{
			var reward = Ride.GetModule<RideReward>().rideRewardTarget;

            if (reward != null)
            {
                GUIFrames.instance.Show(rewardsFrame);
            }

			if (reward != null)
			{
				yield return GUIPopups.instance.Show(rewardsPopup, ShowOptions.Force, reward);
				while (GUIGame.IsPopupShowed(rewardsPopup))
				{
					yield return 0;
				}
			}
		}
	}
}
