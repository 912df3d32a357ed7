/*
 * Gives the ride display access to the local player's nitro and durability perks. It looks up
 * RidePlayerPerks on enable and again whenever the ride creates units, then tells the view it has
 * changed. It drops the reference on disable, and while no perks are found the view reports itself
 * disabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Vellatix.Dirt.Views
{
    public class GUIViewRideLocalPlayerPerks : GUIView
    {
        public override bool sourceEnabled {
            get { return base.sourceEnabled && _perks != null; }
        }

        public PlayerNitro playerNitro {
            get { return _perks.SafeGet(p => p.GetPerk<PlayerNitro>()); }
        }

        public PlayerDurability playerDurability {
            get { return _perks.SafeGet(p => p.GetPerk<PlayerDurability>()); }
        }

        private RidePlayerPerks _perks;

        void OnEnable()
        {
            Ride.unitsCreated += FindPerks;
            FindPerks();
        }

        void OnDisable()
        {
            Ride.unitsCreated -= FindPerks;
            _perks = null;
        }

        void FindPerks()
        {
            if(Ride.instance == null)
            {
                Debug.LogError("No Ride.instance");
                _perks = null;
            }
            else
            {
                _perks = Ride.instance.localPlayer.SafeGet(p => p.unit).SafeGet(u => u.GetComponent<RidePlayerPerks>());
                OnBehaviourUpdated();
            }
        }
    }
}
