/*
 * Exposes ride state for data binding: the current Ride instance and whether a restart is allowed.
 * Restart permission comes from the RideRestartModule when one exists and from the ride itself
 * otherwise.
 */
using UnityEngine;
using Vellatix.Binding;
using Vellatix.Dirt;

namespace Vellatix.Dirt
{
	public class RideDataStates : DataSource
	{
		public Ride ride { get { return Ride.instance; } }
        public bool canRestart
        {
            get
            {
                var module = Ride.GetModule<RideRestartModule>();
                return module == null ? ride.canRestart : module.canRestart;
            }
        }
	}
}
