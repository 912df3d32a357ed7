/*
 * Keeps the camera at the target along a fixed normalized direction. The distance eases between
 * minDistance and maxDistance as the target's speed rises toward 20. Each physics step the camera
 * transform moves and turns smoothly toward that point. It looks at the target plus a small,
 * slowly wandering random offset, then turns by angle degrees about the up axis.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class RideCamera2 : RideCamera
	{
		[SerializeField]
		private Vector3 _deltaPosition;

		public Vector3 direction = new Vector3(1, 0.3f, 0);
		public float distance = 8;
		public float angle = 20;

		public float minDistance = 4;
		public float maxDistance = 11;

		private Rigidbody _targetBody;

		private Vector3 targetError;
		private float errorTime;

		protected override void Init()
		{
			base.Init();
			// Normalized so that distance is measured in world units along the direction.
			direction = direction.normalized;

			errorTime = Time.time;
		}

		public override void SetTarget(Transform target)
		{
			base.SetTarget(target);
			_targetBody = target.GetComponent<Rigidbody>();
		}

		protected override void UpdateCamera()
		{
			if (target == null)
			{
				return;
			}

			var rotation = Quaternion.AngleAxis(angle, Vector3.up);

			cameraTransform.position = target.position + direction * distance + _deltaPosition;

			// A fresh random unit vector is picked every step, and targetError moves only a
			// Time.deltaTime fraction toward it, so the aim offset wanders slowly instead of
			// jumping.
			var nextError = Random.onUnitSphere;
			if (Time.time - errorTime > 1f)
			{
				nextError = Random.onUnitSphere;
				errorTime = Time.time;
			}

			targetError = Vector3.Lerp(targetError, nextError, Time.deltaTime);

			var targetPosition = target.position;
			var targetVelocity = _targetBody ? _targetBody.velocity : Vector3.zero;
			var targetSpeed = targetVelocity.magnitude;

			// With the defaults, a speed of 10 gives 4 + 7 × 0.5 = 7.5. Mathf.Lerp clamps its
			// factor, so speeds of 20 or more give 11.
			var targetDistance = Mathf.Lerp(minDistance, maxDistance, targetSpeed / 20);
			distance = Mathf.Lerp(distance, targetDistance, Time.fixedDeltaTime * 2);

			var cPosition = targetPosition + direction * distance;
			// Position and rotation each close 5 × fixedDeltaTime of the remaining gap per step.
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, cPosition, Time.fixedDeltaTime * 5);

			var qRotation = Quaternion.LookRotation(targetPosition + targetError * 0.5f - cameraTransform.position) * rotation;
			cameraTransform.rotation = Quaternion.Lerp(cameraTransform.rotation, qRotation, Time.fixedDeltaTime * 5);
		}

		public override void UpdateImmediate()
		{
		}

		public override Quaternion GetLookAt(Vector3 from)
		{
			var rotation = Quaternion.AngleAxis(angle, Vector3.up);
			var targetPosition = target == null ? Vector3.zero : target.position;
			// Uses the same formula as UpdateCamera; with no target it aims at the world origin.
			return Quaternion.LookRotation(targetPosition + targetError * 0.5f - from) * rotation;
		}
	}
}
