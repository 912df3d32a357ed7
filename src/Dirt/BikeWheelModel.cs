/*
 * Applies the wheel radius to the named target's sphere collider, its wheel collider, or both,
 * then moves the target to this object's world position. The gizmo draws that radius.
 */
using UnityEngine;
using Debug = UnityEngine.Debug;


namespace Vellatix.Dirt
{
    public class BikeWheelModel : BikeConstructorComponentSimple
    {
        public float radius;

        protected override void Init(Transform root, Transform target)
        {
            // The two collider types are checked separately; a target with neither is only moved.
            var sphereCollider = target.GetComponent<SphereCollider>();
            if (sphereCollider != null) {
                sphereCollider.radius = radius;
            }
            var wheelCollider = target.GetComponent<WheelCollider>();
            if (wheelCollider != null) {
                wheelCollider.radius = radius;
            }
            // Only the position is copied; rotation and scale stay as they were.
            target.position = transform.position;
        }

        private void OnDrawGizmosSelected()
        {
            Gizmos.matrix = transform.localToWorldMatrix;
            Gizmos.DrawWireSphere(Vector3.zero, radius);
        }
    }
}
