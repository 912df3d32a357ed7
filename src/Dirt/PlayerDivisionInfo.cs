using System.Collections.Generic;

namespace Vellatix.Dirt
{
	/// <summary>
	/// A division: a rating band inside a rank, with the rewards paid for it at the end of a
	/// season. Falling below dropRating loses the division.
	/// </summary>
	[DBText("Title")]
	public class PlayerDivisionInfo : DBItem
	{
		[NotNullField, DBItemMetaField]
		public PlayerRankInfo rankInfo;

		[DBItemMetaField]
		public int index;

		[DBItemMetaField]
		public int startRating;

		[DBItemMetaField]
		public int endRating;

		[DBItemMetaField]
		public int dropRating;

		[NotNullField, DBItemMetaField]
		public CustomRewardData[] seasonRewards;

		public PlayerDivisionInfo prev
		{
			get { return GetNeighbour(-1); }
		}

		public PlayerDivisionInfo next
		{
			get { return GetNeighbour(1); }
		}

		PlayerDivisionInfo GetNeighbour(int offset)
		{
			var all = new List<PlayerDivisionInfo>(DB.GetItems<PlayerDivisionInfo>());
			all.Sort((a, b) => a.startRating - b.startRating);
			var i = all.IndexOf(this) + offset;
			return i >= 0 && i < all.Count ? all[i] : null;
		}
	}
}
