/*
 * Plain holder for the sync state of one networked ride unit: current and previous synced states,
 * time, smoothing speed and flags.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class RidePlayerSyncData
    {
        public RideUnit rideUnit;
        public float lerpSpeed;
        public Bounds sceneBounds;

        public RidePlayerSyncState currentState;
        public double currentTime;

        public RidePlayerSyncState prevState;

        public bool wasSynced;
        public bool stop;

        public Vector3 prevPosition;
        public Quaternion prevRotation;

        public bool corrupted;
    }
}
