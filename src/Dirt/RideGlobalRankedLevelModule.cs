/*
 * Records the local player's global rating and leaderboard position when the ride starts and again
 * when rewards are granted, so the change can be shown afterwards. Start reads the rating and, on
 * ranked levels, starts a coroutine that loads the leaderboard and writes the start position
 * through a callback. The reward event repeats both steps for the finish values. Positions arrive
 * only after loading ends, so they may still be 0 for a while.
 */
namespace Vellatix.Dirt {

	using UnityEngine;
    using System;
    using System.Collections;

	public class RideGlobalRankedLevelModule : MonoBehaviour {

		// Props ----------------------------

        public int myPositionAtStart { get; private set; }
        public int myRatingAtStart { get; private set; }

        public int myPositionAtFinish { get; private set; }
        public int myRatingAtFinish { get; private set; }

        /// <summary>
        /// Finish minus start: 1200 at start and 1235 at finish gives 35. Before rewards arrive the
        /// finish rating is still 0, so the value is minus the start rating.
        /// </summary>
        public int deltaRating { get { return myRatingAtFinish - myRatingAtStart; } }
        public bool hasDeltaRating { get { return deltaRating != 0; } }

        public bool hasPositionChange {
            // A negative position on either side reports no change.
            get { return myPositionAtStart >= 0 && myPositionAtFinish >= 0 && myPositionAtStart != myPositionAtFinish; }
        }

        public BaseRideNetwork ride { get { return (BaseRideNetwork)Ride.instance; } }
        public GlobalRankedLevelEntry levelEntry { get { return ride.levelEntry as GlobalRankedLevelEntry; } }
        /// <summary>
        /// Gates only the leaderboard lookups. The rating itself is read on every ride.
        /// </summary>
        public bool isRating { get { return ride.levelEntry.info is GlobalRankedLevelInfo; } }

		// Module implementation ------------

        void OnEnable() {
            RideReward.localPlayerGetRewards += OnLocalPlayerGetRewards;
        }

        void OnDisable() {
            RideReward.localPlayerGetRewards -= OnLocalPlayerGetRewards;
        }

        void Start() {
            myRatingAtStart = AppModules.GetInstance<GlobalRankedLevels>().globalRating;

            if (isRating) {
                StartCoroutine(C_RefreshPosition((p) => { myPositionAtStart = p; }));
            }
        }

        IEnumerator C_RefreshPosition(Action<int> callback) {
            // The leaderboard comes from the serialized leaderboardInfo field, and the cast
            // requires it to be a GlobalGameLeaderboard.
            var leaderboard = (GlobalGameLeaderboard)AppModules.GetInstance<GameLeaderboards>().GetLeaderboard(leaderboardInfo);
            yield return leaderboard.LoadPlayers();
            
            // Runs after loading finishes, possibly many frames after the coroutine started.
            callback.SafeInvoke(leaderboard.leaderboardData.localPlayerPosition);
        }

	    // Handlers --------------------------

        void OnLocalPlayerGetRewards() {
            myRatingAtFinish = AppModules.GetInstance<GlobalRankedLevels>().globalRating;

            if (isRating) {
                StartCoroutine(C_RefreshPosition((p) => { myPositionAtFinish = p; }));
            }
        }

        // Fields -----

        public GameLeaderboardInfo leaderboardInfo;
	}
}
