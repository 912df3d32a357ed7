/*
 * View wrapper over a GameLeagueInfo item, exposing its index, its start and end ratings, and the
 * leagues before and after it.
 */
namespace Vellatix.Dirt {
	public class GUIItemViewGameLeagueInfo : GUIDBItemView {
		
		public GameLeagueInfo info { get { return GetItem<GameLeagueInfo>(); } }
		public int index { get { return info.index; } }
		
		public int startRating { get { return info.GetStartRating(); } }
		public int endRating { get { return info.GetEndRating(); } }
		
		public GameLeagueInfo prevRank { get { return info.GetPrev(); } }
		public GameLeagueInfo nextRank { get { return info.GetNext(); } }
	} // class GUIItemViewGameLeagueInfo
} // namespace Vellatix.Dirt
