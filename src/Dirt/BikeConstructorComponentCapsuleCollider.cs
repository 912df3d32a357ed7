/*
 * Copies a capsule shape, given as a radius plus top and bottom offsets, onto the named target's
 * capsule collider and moves the target to this object's pose. The selection gizmo draws the same
 * capsule in this object's local space.
 */
using UnityEngine;
using Vellatix.Debugging;
using Debug = UnityEngine.Debug;


namespace Vellatix.Dirt
{
    public class BikeConstructorComponentCapsuleCollider : BikeConstructorComponentSimple
    {
        public float radius;
        public Vector3 top;
        public Vector3 bottom;
        
        public float height
        {
            get { return (top + bottom).magnitude; }
        }

        public Vector3 center
        {
            // Midpoint of -bottom and top, so bottom is measured below the origin; e.g. top
            // (0,1,0) and bottom (0,0.5,0) give center (0,0.25,0).
            get { return Vector3.Lerp(-bottom, top, 0.5f); }
        }

        protected override void Init(Transform root, Transform target)
        {
            var collider = target.GetComponent<CapsuleCollider>();
            // Without a capsule collider nothing changes, including the target's transform.
            if (collider == null) {
                Debug.LogErrorFormat("Target does not have a capsule collider {0}", target);
                return;
            }
            collider.radius = radius;
            collider.height = height;
            collider.center = center;
            collider.transform.AssignPRSFrom(transform);
        }

        private void OnDrawGizmosSelected()
        {
            Gizmos.matrix = transform.localToWorldMatrix;
            DebugExtension.DrawCapsule(-bottom, top, radius);
        }
    }
}
