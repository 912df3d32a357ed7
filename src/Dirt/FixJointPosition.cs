/*
 * Pins this Rigidbody to its joint's connected anchor. Awake looks up the joint and its connected
 * body, which must exist, then the body is moved to the anchor's world position at start and on
 * every physics step.
 */
using UnityEngine;

namespace Vellatix.Dirt {
	public class FixJointPosition : MonoBehaviour {
		private Joint _joint;
		private Rigidbody _rigidbody;
		private Transform _connectedBody;
		
		private void Awake() {
			_joint = GetComponent<Joint>();
			_rigidbody = GetComponent<Rigidbody>();
			_connectedBody = _joint.connectedBody.transform;

			FixPosition();
		}
		
		public void FixPosition() {
			Vector3 anchor = _connectedBody.TransformPoint(_joint.connectedAnchor);
			_rigidbody.MovePosition(anchor);
		}
		
		private void FixedUpdate() {
			FixPosition();
		}
	}
}
