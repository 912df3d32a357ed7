/*
 * Shows points progress for a ride's RidePointsModule, from start to finish against a completion
 * target, plus the points awarded for the local player's place. The module is looked up in OnShow
 * and read by every property afterward.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class GUIViewRidePointsModule : GUIView
    {
        private RidePointsModule _module;

        #region Points

        public int pointsAtStart
        {
            get { return _module.pointsAtStart; }
        }

        public int pointsAtFinish
        {
            get { return _module.pointsAtFinish; }
        }

        public int pointsToComplete
        {
            get { return _module.pointsToComplete; }
        }

        public float progressAtStart
        {
            // Progress is the fraction of the target: 40 of 100 gives 0.4. InverseLerp clamps to
            // 0..1 and returns 0 when the target is 0.
            get { return Mathf.InverseLerp(0, pointsToComplete, pointsAtStart); }
        }

        public float progressAtFinish
        {
            get { return Mathf.InverseLerp(0, pointsToComplete, pointsAtFinish); }
        }

        public bool completed
        {
            // Reaching the target exactly counts as completed, even though progress is already
            // capped at 1.
            get { return pointsAtFinish >= pointsToComplete; }
        }

        public int deltaPoints
        {
            get { return pointsAtFinish - pointsAtStart; }
        }

        #endregion

        #region Points per place

        public int[] pointsPerPlace
        {
            get { return _module.scoreEntry.pointsPerPlace; }
        }

        public int myPosition
        {
            get { return Ride.instance.localPlayer.stateData.rideResultPosition; }
        }

        public int myPointsPerPlace
        {
            // Positions are 1-based and the table is 0-based, so first place reads element 0.
            get { return pointsPerPlace.ElementAtOrDefault(myPosition - 1); }
        }

        #endregion

        public PointType pointType
        { get { return _module.pointType; } }

        protected override void OnShow()
        {

            _module = Ride.instance.GetComponentInChildren<RidePointsModule>();
        }
    }
}
