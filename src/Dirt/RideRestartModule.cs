/*
 * Decides, when the local player's rewards are granted, whether the level may be restarted. A
 * completed level cannot be restarted. Neither can an entry whose info type matches any configured
 * type name. Any other entry follows its canPlay flag. canRestart stays false until that event
 * fires.
 */
using System.Linq;

namespace Vellatix.Dirt {
	using UnityEngine;

	public class RideRestartModule : MonoBehaviour {

        // Props ---------------------

        public BaseRideNetwork ride { get { return (BaseRideNetwork)Ride.instance; } }
        public bool canRestart { get { return _canRestart; } }

		// Module implementation -----

        void OnEnable() {
            RideReward.localPlayerGetRewards += OnLocalPlayerGetRewards;
        }

        void OnDisable() {
            RideReward.localPlayerGetRewards -= OnLocalPlayerGetRewards;
        }

        void OnLocalPlayerGetRewards() {

            var playerReward = Ride.GetModule<RideReward>();

            if (playerReward.levelCompleted) {
                _canRestart = false;
                return;
            }

            var levelEntry = ride.levelEntry;

            // Entries whose info type matches any listed type are never restartable.
            if (restartTypeNames.Any(t => {
                // The type names are resolved again on every check.
                var type = ReflectionUtils.DeserializeType(t);
                return levelEntry.info.GetType().CanConvert(type);
            })) {
                _canRestart = false;
                return;
            }

            // Only reached for a run that was not completed on an unlisted entry type.
            _canRestart = levelEntry.canPlay;
        }

        // Fields -------------------

        [SerializedType(typeof(IPlayableInfo))]
        public string[] restartTypeNames;

        bool _canRestart;
	}
}
