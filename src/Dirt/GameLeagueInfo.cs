/*
 * Database item for a league, ordered by index, with a table of rating per place.
 */
namespace Vellatix.Dirt {
	[DBText("Title")]
	public class GameLeagueInfo : DBItem {
		[DBItemMetaField]
		public int index;
		
		[NotNullField]
		[DBItemMetaField]
		public int[] ratingPerPlace;
	} // class GameLeagueInfo
} // namespace Vellatix.Dirt
