namespace Vellatix.Dirt
{
	/// <summary>
	/// Rating bands of leagues and their divisions: a division starts at its rating and lasts until
	/// the next division (index + 1) starts; a league spans its divisions.
	/// </summary>
	public static class GameLeagueUtils
	{
		public static bool HasDivision(this GameDivisionInfo info, int rating)
		{
			return rating >= info.rating;
		}

		public static bool IsCurrentDivision(this GameDivisionInfo info, int rating)
		{
			var next = LinqReplacement.FirstOrDefault(DB.GetItems<GameDivisionInfo>(), d => d.index == info.index + 1);
			return info.HasDivision(rating) && (next == null || rating < next.rating);
		}

		public static int GetStartRating(this GameLeagueInfo league)
		{
			var result = int.MaxValue;
			foreach (var division in DB.GetItems<GameDivisionInfo>())
			{
				if (division.leagueInfo == league && division.rating < result)
					result = division.rating;
			}
			return result == int.MaxValue ? 0 : result;
		}

		/// <summary>
		/// The last rating inside the league: one below the next league's start, or the start of
		/// its own last division for the last league.
		/// </summary>
		public static int GetEndRating(this GameLeagueInfo league)
		{
			var next = league.GetNext();
			if (next != null)
				return next.GetStartRating() - 1;
			var result = 0;
			foreach (var division in DB.GetItems<GameDivisionInfo>())
			{
				if (division.leagueInfo == league && division.rating > result)
					result = division.rating;
			}
			return result;
		}

		public static GameLeagueInfo GetPrev(this GameLeagueInfo league)
		{
			return LinqReplacement.FirstOrDefault(DB.GetItems<GameLeagueInfo>(), l => l.index == league.index - 1);
		}

		public static GameLeagueInfo GetNext(this GameLeagueInfo league)
		{
			return LinqReplacement.FirstOrDefault(DB.GetItems<GameLeagueInfo>(), l => l.index == league.index + 1);
		}
	}
}
