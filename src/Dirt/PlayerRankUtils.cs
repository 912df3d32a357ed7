/*
 * Maps an integer rating to rank and division records loaded from DB, and turns a rating into 0–1
 * progress values for UI bars. Both tables are loaded on first use and kept in static arrays
 * sorted ascending by startRating, and most entry points call CheckInitialization before reading
 * them. Lookups take the last entry whose startRating is at or below the rating, so each rank or
 * division covers ratings from its own start up to the next one's start.
 */
using System.Collections.ObjectModel;
using UnityEngine;

namespace Vellatix.Dirt
{
    public static class PlayerRankUtils
    {
        /// <summary>
        /// Filled lazily by CheckInitialization; nothing here resets them, so the first load is
        /// reused for the rest of the run.
        /// </summary>
        private static PlayerRankInfo[] _ranks;
        private static PlayerDivisionInfo[] _divisions;

        public static ReadOnlyCollection<PlayerRankInfo> sortedRanks
        {
            get
            {
                CheckInitialization();
                return _ranks.AsReadOnly();
            }
        }

        public static PlayerRankInfo firstRank
        {
            get
            {
                CheckInitialization();
                return _ranks[0];
            }
        }

        public static PlayerRankInfo lastRank
        {
            get
            {
                CheckInitialization();
                return _ranks[_ranks.Length - 1];
            }
        }

        /// <summary>
        /// The top rank's endRating serves as the overall rating ceiling.
        /// </summary>
        public static int maxRating
        {
            get { return lastRank.endRating; }
        }

        private static void CheckInitialization()
        {
            if (_ranks == null)
            {
                var allItems = DB.GetItems<PlayerRankInfo>();
                _ranks = allItems.ToArraySorted(r => r.startRating);
            }
            if (_divisions == null)
            {
                var allItems = DB.GetItems<PlayerDivisionInfo>();
                _divisions = allItems.ToArraySorted(d => d.startRating);
            }
        }

        /// <summary>
        /// Returns null when the rating is below the lowest startRating. Example: rank starts of 0,
        /// 100 and 250 with rating 180 give the rank starting at 100.
        /// </summary>
        public static PlayerRankInfo GetRank(this int rating)
        {
            CheckInitialization();
            return _ranks.LastOrDefault(r => r.startRating <= rating);
        }

        public static float GetCurrentRankProgress(this int rating)
        {
            var rank = GetRank(rating);
            // Mathf.InverseLerp clamps, so a rating above the rank's endRating reports 1, not
            // more.
            return Mathf.InverseLerp(rank.startRating, rank.endRating, rating);
        }

        public static bool HasRank(this PlayerRankInfo rank, int rating)
        {
            CheckInitialization();
            return rank.startRating <= rating;
        }

        /// <summary>
        /// The top rank (no nextRank) has no upper bound, so any rating at or above its start
        /// matches; lower ranks also need rating &lt;= endRating, which makes endRating inclusive.
        /// </summary>
        public static bool IsCurrentRank(this PlayerRankInfo rank, int rating)
        {
            CheckInitialization();
            if (rank.startRating > rating)
                return false;
            if (rank.nextRank != null && rank.endRating < rating)
                return false;
            return true;
        }

        public static float GetRatingProgress(this int rating)
        {
            var rank = GetRank(rating);
            // A rating below the first rank shows an empty bar.
            if (rank == null)
                return 0;
            // Each rank gets an equal share of the bar. With 5 ranks, index 2 gives 0.4, and being
            // halfway through the rank adds 0.5 / 5 = 0.1.
            var rankProgress = Mathf.InverseLerp(0, sortedRanks.Count, rank.index);
            var ratingProgress = Mathf.InverseLerp(rank.startRating, rank.endRating, rating) / sortedRanks.Count;
            return Mathf.Clamp01(rankProgress + ratingProgress);
        }

        public static float GetRanksProgress(this int rating)
        {
            var rank = GetRank(rating);
            if (rank == null)
                return 0;
            // Unlike GetRatingProgress, only the rank index counts and the last rank reaches 1:
            // with 5 ranks, index 2 gives 2 / 4 = 0.5.
            return Mathf.InverseLerp(0, sortedRanks.Count - 1, rank.index);
        }

        public static PlayerDivisionInfo GetDivision(this int rating)
        {
            CheckInitialization();
            // Same top-down lookup as GetRank; null when the rating is below the first division.
            return _divisions.LastOrDefault(r => r.startRating <= rating);
        }

        public static bool IsCurrentDivision(this PlayerDivisionInfo info, int rating)
        {
            CheckInitialization();
            if (info.startRating > rating)
                return false;
            // As with ranks, the last division (no next) accepts every rating above its start.
            if (info.next != null && info.endRating < rating)
                return false;
            return true;
        }

        public static bool HasDivision(this PlayerDivisionInfo info, int rating)
        {
            CheckInitialization();
            return info.startRating <= rating;
        }

        public static float GetDivisionProgress(this PlayerDivisionInfo info, int rating)
        {
            return Mathf.InverseLerp(info.startRating, info.endRating, rating);
        }
    }
}
