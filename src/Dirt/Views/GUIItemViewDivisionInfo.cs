/*
 * Shows a rating division's bounds, neighbours and season rewards, and compares it with the
 * player's global rating from GlobalRankedLevels. The current, earned and progress values are all
 * computed by PlayerRankUtils from that rating, read fresh on every access.
 */
using UnityEngine;

using MelonyUtils = Vellatix.Dirt.LinqReplacement;

namespace Vellatix.Dirt.Views
{
	public class GUIItemViewDivisionInfo : GUIDBItemView
	{
		public PlayerDivisionInfo info
		{
			get { return this.GetItem<PlayerDivisionInfo>(); }
		}

		public int index
		{
			// One-based for display: division index 0 shows as 1.
			get { return info.index + 1; }
		}

		public PlayerRankInfo rankInfo
		{
			get { return info.rankInfo; }
		}

		public int startRating
		{
			get { return info.startRating; }
		}

		public int endRating
		{
			get { return info.endRating; }
		}

		public int dropRating
		{
			get { return info.dropRating; }
		}

		public PlayerDivisionInfo next
		{
			get { return info.next; }
		}

		public bool hasNext
		{
			// False for the highest division, which has no next one; hasPrev works the same way at
			// the lowest.
			get { return next != null; }
		}

		public PlayerDivisionInfo prev
		{
			get { return info.prev; }
		}

		public bool hasPrev
		{
			get { return prev != null; }
		}

		public CustomRewardData[] rewards
		{
			get { return info.seasonRewards; }
		}

		public int currentRating
		{
			get { return AppModules.GetInstance<GlobalRankedLevels>().globalRating; }
		}

		public bool isCurrent
		{
			get { return PlayerRankUtils.IsCurrentDivision(info, currentRating); }
		}

		public bool earned
		{
			get { return PlayerRankUtils.HasDivision(info, currentRating); }
		}

		public float progress
		{
			get { return PlayerRankUtils.GetDivisionProgress(info, currentRating); }
		}
	}
}
