/*
 * Sets the Rigidbody's center of mass to a marker transform's position converted to local space,
 * in Awake or whenever called.
 */
using UnityEngine;

namespace Vellatix.Dirt {
	public class CenterOfMass : MonoBehaviour {
		[SerializeField] private Transform _centerOfMass;

		private Rigidbody _rigidbody;

		private void Awake() {
			_rigidbody = GetComponent<Rigidbody>();
			UpdateCenterOfMass();
		}

		public void UpdateCenterOfMass() {
			_rigidbody.centerOfMass = transform.InverseTransformPoint(_centerOfMass.position);
		}
	}
}
