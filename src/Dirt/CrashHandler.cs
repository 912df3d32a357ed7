/*
 * Raises events when this collider stays in contact with anything outside the Bike layer, once per
 * physics step while the contact lasts. It looks for a live local player whose bike contains this
 * handler. If one is found, it reports the highest power among the CrashHandlers on the touching
 * colliders, falling back to this handler's own power. crashed is raised whether or not a player
 * matched.
 */
using System;
using System.Linq;

using UnityEngine;

namespace Vellatix.Dirt
{
    public class CrashHandler : MonoBehaviour
    {
        public float power = 1f;

        public static event Action<CrashHandler> crashed;
        public class ContactData
        {
            public CrashHandler handler;
            public IRidePlayer player;
            public Collision coll;
            public float power;
        }
        public static event Action<ContactData> contact;

        private GameObject _contact;
        private Collider[] _contactColliders;

        private void OnCollisionStay(Collision coll)
        {
            if (coll.gameObject.layer != Layer.Bike)
            {
                _contact = coll.gameObject;
                _contactColliders = coll.contacts.SelectArray(c => c.thisCollider);

                SendCrashEvent(coll);
            }
        }

        void SendCrashEvent(Collision coll)
        {
            // find player
            var ride = Ride.instance;
            if (ride != null)
            {
                var target = ride.players
                    .Where(p => !p.stateData.dead && p.isLocal)
                    .FirstOrDefault(p => p.unit.bike.transform.IsParentOf(transform));
                // send event
                if (target != null)
                {
                    // Child colliders can carry their own handler, and the strongest of them sets
                    // the reported power.
                    var handler = coll.contacts.SelectNotNull(c => c.thisCollider.GetComponent<CrashHandler>())
                        .MaxElementOrDefault(c => c.power);
                    var contactPower = handler == null ? power : handler.power;
                    contact.SafeInvoke(new ContactData
                    {
                        handler = this,
                        player = target,
                        coll = coll,
                        power = contactPower
                    });
                }
            }

            // send event
            crashed.SafeInvoke(this);
        }
    }
}
