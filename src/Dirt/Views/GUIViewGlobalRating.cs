/*
 * Exposes the player's global rating from the GlobalRankedLevels module, along with the rank,
 * division and progress values derived from it; each property looks up the module afresh.
 */
namespace Vellatix.Dirt.Views
{
    using UnityEngine;

    public class GUIViewGlobalRating : GUIView
    {
        public GlobalRankedLevels module => AppModules.GetInstance<GlobalRankedLevels>();

        public int globalRating => module.globalRating;
        public PlayerRankInfo globalRank => globalRating.GetRank();
        public float rankProgress => globalRating.GetCurrentRankProgress();
        public PlayerDivisionInfo globalDivision => globalRating.GetDivision();
        public float divisionProgress => globalDivision.GetDivisionProgress(globalRating);
        public GameLeaderboardInfo[] leaderboards => module.leaderboards;
    }
}
