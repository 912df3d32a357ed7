/*
 * Presents a grind point's configured goal and prices together with the player's live progress,
 * and starts the two ways to refill attempts. Static data comes from the GrindPointInfo item,
 * while counts, timers and attempt history come from the entry that the GrindPoints module returns
 * for it, fetched again on every property read.
 */
using System.Collections.Generic;

using Vellatix.Dirt.Ads;
using Vellatix.Json;
using Vellatix.Server;

using MelonyUtils = Vellatix.Dirt.LinqReplacement;

namespace Vellatix.Dirt
{
	public class GUIItemViewGrindPointInfo : GUIDBItemView
	{
		public GrindPointInfo pointInfo
		{
			get { return this.GetItem<GrindPointInfo>(); }
		}

		public GrindPointEntry pointEntry
		{
			get { return AppModules.GetInstance<GrindPoints>().GetItemEntry(pointInfo); }
		}

		public StorylineLevelInfo storylineLevelInfo
		{
			get { return pointInfo.levelInfo; }
		}

		public int currentPoints
		{
			get { return pointEntry.currentPoints; }
		}

		public int pointsToComplete
		{
			get { return pointInfo.pointsToComplete; }
		}

		public int usedAttempts
		{
			get { return pointEntry.currentAttempts; }
		}

		public int maxAttempts
		{
			get { return pointEntry.maxAttempts; }
		}

		public int attemptsLeft
		{
			// For example, 2 used of 5 gives 3 left.
			get { return maxAttempts - usedAttempts; }
		}

		public bool enoughAttempts
		{
			get { return usedAttempts < maxAttempts; }
		}

		public float secondsToNextAttempt
		{
			get { return pointEntry.secondsToNextAttempt; }
		}

		public List<GrindPointAttemptEntry> attempts
		{
			get { return pointEntry.attempts; }
		}

		public PaymentData refreshAttemptsPrice
		{
			get { return pointInfo.refreshAttemptsPrice; }
		}

		public AdsTargetInfo refreshAttemptAds
		{
			get { return pointInfo.refreshAttemptAds; }
		}

		public void BuyAttempts()
		{
			AppModules.GetInstance<GrindPoints>().BuyAttempts(pointInfo);
		}

		public void ShowAttemptAds()
		{
			// Builds a server command from the ad config and tags it with this point's name under
			// "item", then hands both to GameAds to show the ad.
			var command = GameServer.instance.CreateCommand(pointInfo.refreshAttemptAds.commandInfo);
			command.data.Set("item", pointInfo.name);
			AppModules.GetInstance<GameAds>().ShowAds(refreshAttemptAds, command);
		}
	}
}
