/*
 * Captures the local player's points on score-based levels: the current points, the target and the
 * point type at ride start, and the finish points when rewards are granted. On rides whose entry
 * is not an IPlayableScoreEntry, every value stays at its default.
 */
namespace Vellatix.Dirt {
    using UnityEngine;

	public class RidePointsModule : MonoBehaviour {

		// Props ------------------

        public int pointsAtStart { get; private set; }
        public int pointsAtFinish { get; private set; }
        public int pointsToComplete { get; private set; }
        public PointType pointType { get; private set; }

        public BaseRideNetwork ride { get { return (BaseRideNetwork)Ride.instance; } }
        public bool isScoreRide { get { return ride.levelEntry is IPlayableScoreEntry; } }
        public IPlayableScoreEntry scoreEntry { get { return (IPlayableScoreEntry)ride.levelEntry; } }

        // Module implementation -----------

        void Start() {

            if (isScoreRide) {
                
                // Read once at start, before this ride's result is applied to the entry.
                pointsAtStart = scoreEntry.currentPoints;
                pointsToComplete = scoreEntry.pointsToComplete;
                pointType = scoreEntry.pointType;
            }

        }

        void OnEnable() {
            RideReward.localPlayerGetRewards += OnLocalPlayerGetRewards;
        }

        void OnDisable() {
            RideReward.localPlayerGetRewards -= OnLocalPlayerGetRewards;
        }

        // Handlers ---------

        void OnLocalPlayerGetRewards() {

            if (isScoreRide) {

                var rideReward = Ride.GetModule<RideReward>();

                // A completed level reports the target instead of the stored points. With a target
                // of 100 and 80 stored, the finish value is 100. Otherwise the entry's current
                // points are read at reward time.
                pointsAtFinish = rideReward.levelCompleted ? pointsToComplete : scoreEntry.currentPoints;
            }

        }
	}
}
