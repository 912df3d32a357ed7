/*
 * Database item for one division of a league. It holds a global index, an in-league index, rating
 * thresholds, and season rewards that serve as its IRewardableSource items.
 */
namespace Vellatix.Dirt {
	public class GameDivisionInfo : DBItem, IRewardableSource, IUnique {
		[NotNullField]
		[DBItemMetaField]
		public GameLeagueInfo leagueInfo;
		
		[DBItemMetaField]
		public int index;
		
		[DBItemMetaField]
		public int localIndex;
		
		[DBItemMetaField]
		public int rating;
		
		[DBItemMetaField]
		public int dropRating;
		
		[NotNullField]
		[DBItemMetaField]
		public CustomRewardData[] seasonRewards;
		
		#region IRewardableSource
		
		public CustomRewardData[] rewardItems { get { return seasonRewards; } }
		
		#endregion
	} // class GameDivisionInfo
} // namespace Vellatix.Dirt
