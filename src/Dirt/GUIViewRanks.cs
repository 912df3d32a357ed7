/*
 * Exposes the sorted rank list as an array, together with the profile's current rank.
 */
namespace Vellatix.Dirt
{
	public class GUIViewRanks : GUIView
	{
		public PlayerRankInfo[] ranks
		{
			get { return PlayerRankUtils.sortedRanks.ToArray(); }
		}

		public PlayerRankInfo currentRankInfo
		{
			get { return Profile.instance.currentRankInfo; }
		}
	}
}
