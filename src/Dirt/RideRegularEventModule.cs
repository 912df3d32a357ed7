/*
 * Tracks the local player's score and leaderboard position in a regular event, once when the ride
 * starts and again when rewards are granted. The score is read directly from the event item. The
 * position needs the event leaderboard loaded, so a coroutine loads it and hands the position to a
 * callback that writes the start or finish field. On other levels nothing is recorded.
 */
namespace Vellatix.Dirt {

	using UnityEngine;
    using System.Collections;
	using System;

	public class RideRegularEventModule : MonoBehaviour {

		// Props ----------------------------------

        public int myPositionAtStart { get; private set; }
        public int myScoreAtStart { get; private set; }

        public int myPositionAtFinish { get; private set; }
        public int myScoreAtFinish { get; private set; }

        /// <summary>
        /// A score of 40 at start and 55 at finish gives 15.
        /// </summary>
        public int deltaScore { get { return myScoreAtFinish - myScoreAtStart; } }
        public bool scoreChanged { get { return deltaScore != 0; } }

        public bool positionChanged {
            // A negative position on either side reports no change.
            get { return myPositionAtStart >= 0 && myPositionAtFinish >= 0 && myPositionAtStart != myPositionAtFinish; }
        }

		public BaseRideNetwork ride { get { return (BaseRideNetwork)Ride.instance; } }
		public RegularEventItem regularEvent { get { return ride.levelEntry as RegularEventItem; } }
        public bool isRegularEvent { get { return ride.levelEntry.info is RegularEventItem; } }

		// Module implementation -----------------

        void OnEnable() {
            RideReward.localPlayerGetRewards += OnLocalPlayerGetRewards;
        }

        void OnDisable() {
            RideReward.localPlayerGetRewards -= OnLocalPlayerGetRewards;
        }

		void Start() {

			if (isRegularEvent) {
                myScoreAtStart = regularEvent.points;

                // The start position is filled in asynchronously, after the leaderboard has
                // loaded.
                StartCoroutine(C_RefreshPosition((p) => { myPositionAtStart = p; }));
			}
        }

        IEnumerator C_RefreshPosition(Action<int> callback) {
            var regularEvents = AppModules.GetInstance<RegularEvents>();

            // Waits until RegularEvents has loaded this event's leaderboard, which the next line
            // reads.
            yield return regularEvents.LoadLeaderboard(regularEvent);

            callback.SafeInvoke(regularEvent.leaderboardData.localPlayerPosition);
        }

        void OnLocalPlayerGetRewards() {
            if (isRegularEvent) {
                myScoreAtFinish = regularEvent.points;

                // The finish score is set at once, but the finish position arrives only after a
                // fresh load.
                StartCoroutine(C_RefreshPosition((p) => { myPositionAtFinish = p; }));
            }
        }
	}
}
