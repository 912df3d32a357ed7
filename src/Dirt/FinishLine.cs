/*
 * Trigger marker that raises the static crossed event whenever any collider enters it. It exposes
 * its world position, and its z coordinate as distance.
 */
using System;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class FinishLine : MonoBehaviour
    {
        public static event Action crossed;
       
        public Vector3 position { get { return _transform.position; } }
        public float distance { get { return _transform.position.z; } }

        private Transform _transform;

        private void Awake()
        {
            _transform = transform;
        }

        private void OnTriggerEnter(Collider coll)
        {
            if (crossed != null) crossed();
        }
    }
}
