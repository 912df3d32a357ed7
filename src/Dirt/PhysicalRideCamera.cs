/*
 * A physics-driven ride camera. Each physics step it pushes its own Rigidbody toward the target's
 * position plus _deltaPosition, using an acceleration that grows with the square of the combined
 * position and velocity gap and ignores the x axis. Separately, Update turns the camera transform
 * toward a point 4 units ahead of the target in z. _oldPosition holds the last target position, so
 * losing the target keeps the camera steering toward where the target last was.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class PhysicalRideCamera : RideCamera
	{
		[SerializeField]
		private Vector3 _deltaPosition;

		private Rigidbody _targetBody;
		private Rigidbody _rigidbody;

		private Vector3 _oldPosition;

		private Vector3 _offset;

		protected override void Init()
		{
			_rigidbody = GetComponent<Rigidbody>();
			_rigidbody.interpolation = RigidbodyInterpolation.None;
			_offset = cameraTransform.position - transform.position;
		}

		public override void SetTarget(Transform target)
		{
			base.SetTarget(target);
			_targetBody = target.GetComponent<Rigidbody>();
		}

		protected override void UpdateCamera()
		{
			// Prefers the target's Rigidbody position, then its transform, and finally the last
			// known position when there is no target.
			var targetPosition = _targetBody ? (_targetBody.position + _deltaPosition) : target ? (target.position + _deltaPosition) : _oldPosition;
			_oldPosition = targetPosition;

			var targetVelocity = _targetBody ? _targetBody.velocity : Vector3.zero;

			// Ranges from -5 to -3 with a period of about 31 seconds (2π/0.2). Added to diff.z, it
			// makes the goal sit 3 to 5 units below the target's z while drifting slowly.
			var sinOffset = Mathf.Sin(Time.time * 0.2f) - 4;

			var diff = targetPosition - _rigidbody.position;
			diff.x = 0;
			diff.z += sinOffset;
			var vDiff = targetVelocity - _rigidbody.velocity;
			vDiff.x = 0;
			var force = vDiff + diff;
			// The acceleration is the direction of force scaled by its squared length times 0.3. A
			// combined gap of 2 gives 1.2, and a gap of 10 gives 30, so far-off cameras catch up
			// sharply.
			_rigidbody.AddForce(force.normalized * force.sqrMagnitude * 0.3f, ForceMode.Acceleration);
		}

		void Update()
		{
			var targetPosition = target ? (target.position + _deltaPosition) : _oldPosition;
			targetPosition.z += 4f;
			cameraTransform.LookAt(targetPosition);
		}

		/// <summary>
		/// Stops the body and snaps it to the target's height plus 2 and to the target's z, keeping
		/// its own x. This needs a non-null target.
		/// </summary>
		public override void UpdateImmediate()
		{
			_rigidbody.Sleep();
			_rigidbody.transform.position = new Vector3(
				myTransform.position.x,
				target.position.y + 2,
				target.position.z
			);
		}

		public override Quaternion GetLookAt(Vector3 from)
		{
			var targetPosition = target ? (target.position + _deltaPosition) : _oldPosition;
			var lookAt = targetPosition;
			lookAt.z += 4f;
			
			return Quaternion.LookRotation((lookAt - from).normalized);
		}
	}
}
