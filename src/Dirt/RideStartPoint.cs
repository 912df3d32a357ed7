/*
 * Start marker that plays its particle bursts and its clips when a collider first enters its
 * trigger.
 */
using UnityEngine;

namespace Vellatix.Dirt {
	public class RideStartPoint : MonoBehaviour {
		public AudioClip[] clips;
		public float positionZ {
			get { return _transform.position.z; }
		}

		[SerializeField]
		private ParticleSystem[] _explodes;

		/// <summary>
		/// Set on the first trigger and never reset, so the effects fire only once per instance.
		/// </summary>
		private bool _isPassing;
		private Transform _transform;

		private void Awake() {
			_transform = transform;

			// Particles are stopped on wake so they only show when the point is passed.
			_explodes.ForEach(e => e.Stop());
		}

		private void OnTriggerEnter(Collider coll) {
			if (!_isPassing) {
				_explodes.ForEach(e => e.Play());
				SfxQueue.PlayClipAtPoint(clips, transform.position);
				_isPassing = true;
			}
		}
	}
}
