/*
 * Requests ride rewards repeatedly until the reward module reports a reward or maxAttempts
 * requests have run, and logs an error if none arrived. Without a reward module it ends at once.
 */
using System.Collections;
using Vellatix;
using Vellatix.Dirt;
using Vellatix.Dirt.Actions;

namespace Vellatix.Dirt.Actions
{
	public class RideActionWaitForRewards : AppActionCoroutine
	{
        public int maxAttempts = 5;

		protected override IEnumerator C_Action()
		{
			var rideReward = Ride.GetModule<RideReward>();
			if (rideReward == null)
			{
				yield break;
			}

            // With the default of 5, at most five GetRewards calls are awaited. The loop stops
            // early once hasReward is true, and zero or a negative value skips it.
            for (int attempts = maxAttempts; attempts > 0 && !rideReward.hasReward; --attempts)
            {
                yield return rideReward.GetRewards();
            }

            if (!rideReward.hasReward)
            {
                UnityEngine.Debug.LogError("Could not take ride reward");
            }
		}
	}
}
