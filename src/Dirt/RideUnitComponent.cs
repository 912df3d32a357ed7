/*
 * Base for parts placed under a RideUnit: Awake finds the nearest RideUnit among its parents and,
 * if there is none, warns and disables itself without calling Init.
 */
using UnityEngine;

using MonoBehaviour = UnityEngine.MonoBehaviour;

namespace Vellatix.Dirt {
    public class RideUnitComponent : MonoBehaviour {
        public RideUnit unit { get; private set; }

        public IRidePlayer unitPlayer {
            get { return unit.ridePlayer; }
        }

        void Awake() {
            unit = GetComponentInParent<RideUnit>();

            if (unit == null) {
                Debug.LogWarning("No ride unit", this);
                enabled = false;
                return;
            }

            Init();
        }

        protected virtual void Init() {
        }

        public bool IsMe(IRidePlayer player) {
            // Reference comparison; a null player counts as me when the unit has no player.
            return unitPlayer == player;
        }

        public bool IsOther(IRidePlayer player) {
            return !IsMe(player);
        }
    }
}
