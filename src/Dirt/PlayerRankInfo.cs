using System.Collections.Generic;

namespace Vellatix.Dirt
{
	/// <summary>
	/// A player rank: the band of global rating from startRating to endRating. Neighbours and
	/// divisions follow the order of PlayerRankUtils.sortedRanks.
	/// </summary>
	[DBText("Title")]
	public class PlayerRankInfo : DBItem
	{
		[DBItemMetaField]
		public int index;

		[DBItemMetaField]
		public int startRating;

		[DBItemMetaField]
		public int endRating;

		public PlayerRankInfo prevRank
		{
			get { return GetNeighbour(-1); }
		}

		public PlayerRankInfo nextRank
		{
			get { return GetNeighbour(1); }
		}

		/// <summary>
		/// The divisions inside this rank, lowest rating first.
		/// </summary>
		public PlayerDivisionInfo[] divisions
		{
			get
			{
				var result = new List<PlayerDivisionInfo>();
				foreach (var division in DB.GetItems<PlayerDivisionInfo>())
				{
					if (division.rankInfo == this)
						result.Add(division);
				}
				result.Sort((a, b) => a.startRating - b.startRating);
				return result.ToArray();
			}
		}

		PlayerRankInfo GetNeighbour(int offset)
		{
			var ranks = PlayerRankUtils.sortedRanks;
			var i = ranks.IndexOf(this) + offset;
			return i >= 0 && i < ranks.Count ? ranks[i] : null;
		}
	}
}
