/*
 * View wrapper over a GameDivisionInfo item. It compares the division against the profile's
 * current rating and finds the next division by global index.
 */
using System.Linq;

namespace Vellatix.Dirt {
	public class GUIItemViewGameDivisionInfo : GUIItemView {
		
		public GameDivisionInfo info { get { return GetItem<GameDivisionInfo>(); } }
		public int index { get { return info.index; } }
		public int localIndex { get { return info.localIndex; } }
		public GameLeagueInfo leagueInfo { get { return info.leagueInfo; } }
		
		public int currentRating { get { return Profile.instance.rating; } }
		
		public bool isCurrent { get { return info.IsCurrentDivision(currentRating); } }
		public bool earned { get { return info.HasDivision(currentRating); } }
		
		/// <summary>
		/// Scans every division for index + 1, so it is null for the last one; e.g. index 4 returns
		/// the division whose index is 5.
		/// </summary>
		public GameDivisionInfo nextInfo { get { return DB.GetItems<GameDivisionInfo>().FirstOrDefault(i => i.index == index + 1); } }
		public bool hasNext { get { return nextInfo != null; } }
		
	} // class GUIItemViewGameDivisionInfo
} // namespace Vellatix.Dirt
