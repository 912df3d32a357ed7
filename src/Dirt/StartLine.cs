/*
 * Marks a start point and exposes its cached world position, its world z as the distance along the
 * track, and an inspector-set respawn transform.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class StartLine : MonoBehaviour
    {
        private Transform _transform;
        public Transform respawn;

        /// <summary>
        /// Reads the transform cached in Awake, so it is not usable before Awake has run.
        /// </summary>
        public Vector3 position
        {
            get { return _transform.position; }
        }

        public float distance
        {
            get { return _transform.position.z; }
        }

        private void Awake()
        {
            _transform = transform;
        }
    }
}
