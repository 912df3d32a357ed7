/*
 * Leaderboard DB info linking a ranked level to a leaderboard type; both fields are required.
 */
using UnityEngine;
namespace Vellatix.Dirt {
    public class LevelLeaderboardInfo : GameLeaderboardInfo
    {
        [NotNullField]
        public RankedLevelInfo levelInfo;
        [NotNullField]
        public LeaderboardTypeInfo type;
    }
}
