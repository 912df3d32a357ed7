/*
 * Plays one of the configured clips at this object's position when a collision's relative speed
 * exceeds a threshold.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class SoundHit : MonoBehaviour
    {
        [SerializeField]
        private float _minVelocity;

        [SerializeField]
        private AudioClip[] _sounds;

        private void OnCollisionEnter(Collision coll)
        {
            // Compares squared values to avoid a square root. A _minVelocity of 3 needs a
            // sqrMagnitude above 9.
            if (coll.relativeVelocity.sqrMagnitude > _minVelocity*_minVelocity)
                SfxQueue.PlayClipAtPoint(_sounds, transform.position);
        }
    }
}
