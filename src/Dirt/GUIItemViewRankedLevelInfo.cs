/*
 * Two item views for a ranked level. The first exposes the level's scene, rating, current rank,
 * reward slots, rank entries and matching leaderboards; it reads live progress from the
 * RankedLevels module on every access and forwards reward claims to that module. The second picks
 * the one leaderboard of a configured type for the bound level.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	using Json;
	using Views;

	public class GUIItemViewRankedLevelInfo : GUIDBItemView
	{
		public RankedLevelInfo levelInfo
		{
			get { return this.GetItem<RankedLevelInfo>(); }
		}

		public RankedLevelEntry levelEntry
		{
			// The entry is fetched again on each access, so every rating-based property reflects
			// the module's current state.
			get { return AppModules.GetInstance<RankedLevels>().GetItemEntry(levelInfo); }
		}

		public RideSceneInfo sceneInfo
		{
			get { return levelInfo.sceneInfo; }
		}

		public int currentRating
		{
			get { return levelEntry.currentRating; }
		}

		public PlayerRankInfo currentRank
		{
			get { return PlayerRankUtils.GetRank(currentRating); }
		}

		public LevelRankEntry currentRankEntry
		{
			get { return levelEntry.currentRankEntry; }
		}

		public RankedRewardData[] rewards
		{
			get { return levelInfo.slots; }
		}

		public LevelLeaderboardInfo[] levelLeaderboards
		{
			get { return DB.GetItems<LevelLeaderboardInfo>().Where(l => l.levelInfo == levelInfo).ToArray(); }
		}

		public float ratingProgress
		{
			get { return PlayerRankUtils.GetRatingProgress(currentRating); }
		}

		public LevelRankEntry[] ranks
		{
			get { return levelEntry.ranks; }
		}

		public void ClaimReward()
		{
			AppModules.GetInstance<RankedLevels>().ClaimLevelReward(levelInfo);
		}
	}

	public class GUIItemViewRankedLevelInfoLeaderboard : GUIDBItemView
	{
		public LeaderboardTypeInfo leaderboardType;

		public RankedLevelInfo levelInfo
		{
			get { return this.GetItem<RankedLevelInfo>(); }
		}

		public GameLeaderboardInfo leaderboardInfo
		{
			// Returns null when no leaderboard of this type exists for the level; if several
			// match, the first one wins.
			get { return DB.GetItems<LevelLeaderboardInfo>().FirstOrDefault(l => l.type == leaderboardType && l.levelInfo == item); }
		}
	}
}
