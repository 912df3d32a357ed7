/*
 * Exposes the player's global rating from the GlobalRankedLevels module and derives rank and
 * progress values from it for display, recomputing each on every read.
 */
using UnityEngine;

using MelonyUtils = Vellatix.Dirt.LinqReplacement;

namespace Vellatix.Dirt
{
	public class GUIItemViewGlobalRankedLevelInfo : GUIDBItemView
	{
		public GlobalRankedLevelInfo info
		{
			get { return this.GetItem<GlobalRankedLevelInfo>(); }
		}

		public GlobalRankedLevels module
		{
			get { return AppModules.GetInstance<GlobalRankedLevels>(); }
		}

		public int globalRating
		{
			get { return module.globalRating; }
		}

		public PlayerRankInfo globalRank
		{
			get { return globalRating.GetRank(); }
		}

		public float rankProgress
		{
			get { return globalRating.GetCurrentRankProgress(); }
		}

		public float ratingProgress
		{
			get { return globalRating.GetRatingProgress(); }
		}

		public float ranksProgress
		{
			get { return globalRating.GetRanksProgress(); }
		}

		public bool hasNextRank
		{
			// False at the top rank, whose rank info has no successor.
			get { return globalRank.nextRank != null; }
		}
	}
}
