namespace Vellatix.Dirt
{
	/// <summary>
	/// The global ranked levels and the player's global rating, which picks the rank and division.
	/// </summary>
	public class GlobalRankedLevels : PlayableModule<GlobalRankedLevelInfo, GlobalRankedLevelEntry>
	{
		public GameLeaderboardInfo[] leaderboards;

		public int globalRating { get; private set; }

		/// <summary>
		/// The highest global rating the player ever had.
		/// </summary>
		public int maxRating { get; private set; }

		public PlayerRankInfo currentRank
		{
			get { return globalRating.GetRank(); }
		}

		protected override void Init()
		{
			foreach (var info in DB.GetItems<GlobalRankedLevelInfo>())
				AddItemEntry(new GlobalRankedLevelEntry(info));
		}

		public override void Reload(bool reset, ServerProfileData data)
		{
			globalRating = data.GetInt32("globalRating", 0);
			maxRating = System.Math.Max(globalRating, data.GetInt32("maxRating", 0));
			foreach (var entry in entries)
				entry.Reload(data);
		}
	}
}
