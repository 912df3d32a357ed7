/*
 * Item view for one rank of a ranked level, exposing the rank's rating bounds, reward slots and
 * whether the player holds it or is currently on it.
 */
namespace Vellatix.Dirt
{
	public class GUIItemViewLevelRankEntry : GUIItemView
	{
		public LevelRankEntry rankEntry
		{
			get { return this.GetItem<LevelRankEntry>(); }
		}

		public PlayerRankInfo rankInfo
		{
			get { return rankEntry.info; }
		}

		public int index
		{
			get { return rankInfo.index; }
		}

		public int startRating
		{
			get { return rankInfo.startRating; }
		}

		public int endRating
		{
			get { return rankInfo.endRating; }
		}

		public bool hasRank
		{
			get { return rankEntry.hasRank; }
		}

		public bool isCurrentRank
		{
			get { return rankEntry.isCurrentRank; }
		}

		public float rankProgress
		{
			// Progress comes from the level entry's current rating, not from this rank's own start
			// and end ratings.
			get { return PlayerRankUtils.GetCurrentRankProgress(rankEntry.levelEntry.currentRating); }
		}

		public RankedRewardData[] rewards
		{
			get { return rankEntry.rewards; }
		}
	}
}
