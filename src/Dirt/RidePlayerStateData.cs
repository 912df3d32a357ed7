/*
 * Holds the ride state of one player: position, flags and ride counters kept in SafeFloat and
 * SafeInt32 wrappers. The constructor calls Reset, which sets rideTime, rideResultPosition,
 * rideProgress and pointId to -1 and clears dead, finished and ready. Reset leaves playerRideId,
 * wayIndex, respawnCooldown and position as they are, so these keep their values across a reset.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class RidePlayerStateData
    {
        public Vector3 position;

        private SafeFloat _rideTime = new SafeFloat(3);
        private SafeInt32 _ridePosition = new SafeInt32();
        private SafeFloat _rideProgress = new SafeFloat(9);
        private SafeInt32 _ridePointId = new SafeInt32();
        private SafeInt32 _playerRideId = new SafeInt32();

        public RidePlayerStateData()
        {
            Reset();
        }

        public bool ready { get; set; }

        public int wayIndex { get; set; }

        public bool dead { get; set; }

        public bool finished { get; set; }

        /// <summary>
        /// Seconds from crash to respawn for this player; 0 uses the ride's respawn time.
        /// </summary>
        public float respawnCooldown { get; set; }

        /// <summary>
        /// Read and written through the wrapper's value, like the other counters below.
        /// </summary>
        public float rideTime
        {
            get { return _rideTime.value; }
            set { _rideTime.value = value; }
        }

        public int rideResultPosition
        {
            get { return _ridePosition.value; }
            set { _ridePosition.value = value; }
        }

        public float rideProgress
        {
            get { return _rideProgress.value; }
            set { _rideProgress.value = value; }
        }

        public int pointId
        {
            get { return _ridePointId.value; }
            set { _ridePointId.value = value; }
        }

        public int playerRideId
        {
            get { return _playerRideId.value; }
            set { _playerRideId.value = value; }
        }

        public void Reset()
        {
            rideTime = -1;
            rideResultPosition = -1;
            rideProgress = -1;
            pointId = -1;
            dead = false;
            finished = false;
            ready = false;
        }
    }
}
