/*
 * Item view that exposes a player rank's index, rating bounds and neighbouring ranks by reading
 * the bound PlayerRankInfo.
 */
namespace Vellatix.Dirt
{
	public class GUIItemViewPlayerRankInfo : GUIDBItemView
	{
		public PlayerRankInfo info
		{
			get
			{
				return GetItem<PlayerRankInfo>();
			}
		}

		public int index
		{
			get
			{
				return info.index;
			}
		}

		public int startRating
		{
			get
			{
				return info.startRating;
			}
		}

		public int endRating
		{
			get
			{
				return info.endRating;
			}
		}

		public PlayerRankInfo prevRank
		{
			get
			{
				return info.prevRank;
			}
		}

		public PlayerRankInfo nextRank
		{
			get
			{
				return info.nextRank;
			}
		}
	}
}
