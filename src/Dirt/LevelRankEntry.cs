/*
 * Pairs a rank with a ranked-level entry, so rank checks use that level's current rating.
 */
using System.Linq;

namespace Vellatix.Dirt
{
    public class LevelRankEntry : DBItemEntry<PlayerRankInfo>
    {
        public readonly RankedLevelEntry levelEntry;
        public readonly RankedRewardData[] rewards;

        public LevelRankEntry(PlayerRankInfo info, RankedLevelEntry levelEntry)
            : base(info)
        {
            this.levelEntry = levelEntry;
            // Keeps slots whose lock items for this level all need a count no higher than the rank
            // index; lock count 2 passes for rank index 3, and slots without such locks always
            // pass.
            this.rewards = levelEntry.info.slots.Where(s => s.lockItems.Where(l => l.item == levelEntry.info).All(l => l.count <= info.index)).ToArray();
        }

        public bool isCurrentRank
        {
            get { return info.IsCurrentRank(levelEntry.currentRating); }
        }

        public bool hasRank
        {
            get { return info.HasRank(levelEntry.currentRating); }
        }
    }
}
