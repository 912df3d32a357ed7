/*
 * A ride timer that reads its time from the NetworkService on the same GameObject, so it follows
 * the synced network clock.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class NetworkRideTimer : RideTimer
    {
        private NetworkService _service;

        public override double timer
        {
            get { return _service.networkTime; }
        }

        private void Awake()
        {
            _service = GetComponent<NetworkService>();
        }
    }
}
