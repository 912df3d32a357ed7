/*
 * Item view for one level leaderboard that exposes the leaderboard's type, ranked level and scene
 * through the bound LevelLeaderboardInfo.
 */
namespace Vellatix.Dirt
{
	public class GUIItemViewLevelLeaderboardInfo : GUIItemViewLeaderboardInfo
	{
		public LevelLeaderboardInfo levelLeadeboardInfo
		{
			get { return this.GetItem<LevelLeaderboardInfo>(); }
		}

		public GameLeaderboardLevel levelLeaderboard
		{
			get { return (GameLeaderboardLevel)leaderboard; }
		}

		public LeaderboardTypeInfo leaderboardType
		{
			get { return levelLeadeboardInfo.type; }
		}

		public RankedLevelInfo levelInfo
		{
			get { return levelLeadeboardInfo.levelInfo; }
		}

		public RideSceneInfo sceneInfo
		{
			get { return levelInfo.sceneInfo; }
		}

		public bool leaderboardEnabled
		{
			// A leaderboard flagged enabledWhenHasPosition counts as enabled only once the player
			// holds a position; any other leaderboard is always enabled.
			get { return !levelLeaderboard.enabledWhenHasPosition || hasPosition; }
		}
	}
}
