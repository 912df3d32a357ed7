/*
 * Runtime state for one ad target. Attempts and cooldown come from its refreshable counter, and
 * lastUsage is read from server profile data on reload.
 */
using System;

namespace Vellatix.Dirt.Ads
{
	public class AdsTargetEntry : DBItemEntry<AdsTargetInfo>
	{
		public DateTime		lastUsage;

		public AdsTargetEntry(AdsTargetInfo info)
			:base(info)
		{}

		public bool canUseAttempt
		{
			// Both conditions must hold: 2 attempts with 30 seconds of cooldown left still blocks.
			get { return cooldownLeft <= 0 && attempts > 0; }
		}

		public RefreshableGameCounter attemptsCounter
		{
			get { return info.attemptsInfo.GetCounter<RefreshableGameCounter>(); }
		}
		
		public int attempts
		{
			get { return attemptsCounter.count; }
		}

		public float cooldownLeft
		{
			get { return attemptsCounter.secondsToNextAttempt; }
		}

		public void Reload(ServerProfileData data)
		{
			lastUsage = data.GetDateTime(GetItemKey("lastUsage"), default(DateTime));
		}
	}
}
