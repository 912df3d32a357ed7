/*
 * Exits the current ride toward exitTargetInfo when the action starts. It does nothing if there is
 * no ride, if the ride was already quit, or if the rider restarted.
 */
using UnityEngine;
using Vellatix;
using Vellatix.Dirt;
using Vellatix.Dirt.Actions;

namespace Vellatix.Dirt
{
    public class RideActionExit : AppAction
    {
        public RideExitTargetInfo exitTargetInfo;

        protected override void OnStartAction()
        {
            var ride = Ride.instance;
            if (ride != null && !ride.isRideQuited && !ride.isRiderRestarted)
            {
                ride.Exit(exitTargetInfo);
            }
        }
    }
}
