/*
 * Slows bikes inside a trigger volume. Rigidbodies that belong to a BikeDynamic are listed on
 * trigger enter and removed on exit, and each physics step pushes against their velocity. Bodies
 * that also belong to a BikeRiderBody are never listed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt
{
    [RequireComponent(typeof(BoxCollider))]
    public class Puddle : MonoBehaviour
    {
        public float force = 15f;

        /// <summary>
        /// Bodies currently inside the puddle; the Contains check on entry keeps duplicates out.
        /// </summary>
        private List<Rigidbody> _rigidbodies = new List<Rigidbody>();

        private void OnTriggerExit(Collider coll)
        {
            var body = coll.attachedRigidbody;
            if (!body)
            {
                return;
            }
            var bike = body.GetComponentInParent<BikeDynamic>();
            if (!bike)
            {
                return;
            }

            // Removing a body that was never added, such as a rider's body, does nothing.
            _rigidbodies.Remove(body);
        }

        private void OnTriggerEnter(Collider coll)
        {
            var body = coll.attachedRigidbody;
            if (!body)
            {
                return;
            }
            var bikeRiderBody = body.GetComponentInParent<BikeRiderBody>();
            var bike = body.GetComponentInParent<BikeDynamic>();
            if (!bike)
            {
                return;
            }
            if (bikeRiderBody)
            {
                return;
            }

            if (_rigidbodies.Contains(body))
            {
                return;
            }
            _rigidbodies.Add(body);
        }

        private void FixedUpdate()
        {
            for (var i = 0; i < _rigidbodies.Count; i++)
            {
                var body = _rigidbodies[i];
                if (body != null)
                {
                    // The drag grows with speed: with force 15 and a velocity of (0,0,4), the
                    // added force is (0,0,-60). Destroyed bodies are skipped but stay in the list.
                    body.AddForce(-body.velocity * force);
                }
            }
        }

        private void OnDrawGizmos()
        {
            Gizmos.color = Color.yellow;

            var box = GetComponent<BoxCollider>();
            if (box != null)
            {
                // Draws the box at the transform position, ignoring the collider's center and
                // rotation.
                Gizmos.DrawCube(transform.position, Vector3.Scale(transform.lossyScale, box.size));
            }
        }
    }
}
