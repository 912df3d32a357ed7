/*
 * Shows the ranked-level result of a ride, read from the RideRankedLevelModule found under
 * Ride.instance when the view is shown. Every getter reads _module, so none is usable before
 * OnShow. Rating and rank flags turn true only when hasDeltaRating is set, and rank direction
 * follows rating direction.
 */
namespace Vellatix.Dirt
{
    public class GUIViewRideRankedLevelModule : GUIView
    {
        private RideRankedLevelModule _module;

        public int myPositionAtStart
        {
            get { return _module.myPositionAtStart; }
        }

        public int myPositionAtFinish
        {
            get { return _module.myPositionAtFinish; }
        }

        public int myRatingAtStart
        {
            get { return _module.myRatingAtStart; }
        }

        public int myRatingAtFinish
        {
            get { return _module.myRatingAtFinish; }
        }

        public int deltaRating
        {
            get { return _module.deltaRating; }
        }

        public bool hasDeltaRating
        {
            get { return _module.hasDeltaRating; }
        }

        public bool loseRating
        {
            get { return hasDeltaRating && myRatingAtFinish < myRatingAtStart; }
        }

        public bool earnRating
        {
            get { return hasDeltaRating && myRatingAtFinish > myRatingAtStart; }
        }

        public PlayerRankInfo rankAtStart
        {
            get { return PlayerRankUtils.GetRank(myRatingAtStart); }
        }

        public PlayerRankInfo rankAtFinish
        {
            get { return PlayerRankUtils.GetRank(myRatingAtFinish); }
        }

        public float rankProgressAtStart
        {
            get { return PlayerRankUtils.GetCurrentRankProgress(myRatingAtStart); }
        }

        /// <summary>
        /// A rank drop shows an empty bar and a rank gain shows a full bar; otherwise the bar shows
        /// progress inside the finishing rank.
        /// </summary>
        public float rankProgressAtFinish
        {
            get
            {
                if (loseRank)
                    return 0f;
                else if (earnRank)
                    return 1f;
                return PlayerRankUtils.GetCurrentRankProgress(myRatingAtFinish);
            }
        }

        /// <summary>
        /// Compares the rank infos for the start and finish ratings, so crossing a rank boundary
        /// either way counts.
        /// </summary>
        public bool rankChanged
        {
            get { return hasDeltaRating && rankAtStart != rankAtFinish; }
        }

        public bool loseRank
        {
            get { return rankChanged && loseRating; }
        }

        public bool earnRank
        {
            get { return rankChanged && earnRating; }
        }

        public bool hasPositionChange
        {
            get { return _module.hasPositionChange; }
        }

        /// <summary>
        /// A lower position number is better: start 3 and finish 5 is a lost position.
        /// </summary>
        public bool losePositon
        {
            get { return hasPositionChange && myPositionAtFinish > myPositionAtStart; }
        }
        public bool earnPostion
        {
            get { return hasPositionChange && myPositionAtFinish < myPositionAtStart; }
        }

        protected override void OnShow()
        {
            // Resolved each time the view is shown, so it follows the current ride.
            _module = Ride.instance.GetComponentInChildren<RideRankedLevelModule>();
        }
    }
}
