/*
 * Follows the target at an offset that depends on its speed. Each physics step it blends between
 * the min and max deltas by the target's speed relative to maxTargetSpeed. It then builds a goal
 * from the target's x and z plus the move offset and a height kept above the ground, and springs
 * the rig toward that goal. LateUpdate springs the camera transform's rotation toward the target
 * plus the look offset, and UpdateImmediate snaps both with no smoothing. Nothing moves while
 * hasTarget is false.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class RideCameraViaRaycast : RideCamera
	{
		public float groundHeight = 2f;
		public LayerMask mask;

		public float moveSpeed = 1f;
		public float lookSpeed = 1f;

		public float maxTargetSpeed;

		public Vector3 minMoveAtDelta;
		public Vector3 maxMoveAtDelta;

		public Vector3 minLookAtDelta;
		public Vector3 maxLookAtDelta;

		//================================================================================
		// Private
		//================================================================================
		private Vector3 _currentPosition;
		private Vector3 _targetPosition;
		private Quaternion _currentRotation;
		private Quaternion _targetRotation;

		private Rigidbody _targetBody;

		private float _speedFactor;
		private Vector3 _moveAtDelta;
		private Vector3 _lookAtDelta;

		//================================================================================
		// Initialization
		//================================================================================
		public override void SetTarget(Transform target)
		{
			base.SetTarget(target);
			_targetBody = target.GetComponent<Rigidbody>();
		}

		//================================================================================
		// Update cycle
		//================================================================================
		protected override void UpdateCamera()
		{
			if (!hasTarget)
			{
				return;
			}

			UpdateSpeedFactor();
			UpdatePosition(false);
		}

		private void UpdateSpeedFactor()
		{
			// Example: with maxTargetSpeed 30 and a speed of 15 the factor is 0.5, so both offsets
			// sit halfway between their min and max. Speeds at or above 30 clamp to the max.
			_speedFactor = Mathf.Clamp01(_targetBody.velocity.magnitude / maxTargetSpeed);

			_moveAtDelta = Vector3.Lerp(minMoveAtDelta, maxMoveAtDelta, _speedFactor);
			_lookAtDelta = Vector3.Lerp(minLookAtDelta, maxLookAtDelta, _speedFactor);
        }

		private void ResetY()
		{
			var currentPosition = myTransform.position;
			var targetPosition = target.position;
			// The ray starts at the camera's current x and z, at the target's height plus the move
			// offset's y.
			currentPosition.y = targetPosition.y + _moveAtDelta.y;
			_targetPosition.y = currentPosition.y;

			RaycastHit hitInfo;

			if (Physics.Raycast(currentPosition, Vector3.down, out hitInfo, float.MaxValue, mask.value))
			{
				// Keeps the goal at least groundHeight plus the y offset above the ground hit.
				// Example: target y 10, offset y 3, groundHeight 2, ground at 12: the goal is
				// max(13, 17) = 17. Without a hit, 13 is kept.
				_targetPosition.y = Mathf.Max(_targetPosition.y, hitInfo.point.y + groundHeight + _moveAtDelta.y);
			}
		}

		/// <summary>
		/// Sets only x and z; ResetY has already set the goal height.
		/// </summary>
		private void ResetXZ()
		{
			var targetFlatPosition = target.position + _moveAtDelta;
			_targetPosition.x = targetFlatPosition.x;
			_targetPosition.z = targetFlatPosition.z;
		}
		
		/// <summary>
		/// Aims from the camera's current position, so running it after the position update makes
		/// the rotation track where the rig now is.
		/// </summary>
		private void ResetLookAt()
		{
			var lookAt = target.position + _lookAtDelta - cameraTransform.position;
			_targetRotation = Quaternion.LookRotation(lookAt);
		}

		//================================================================================
		// Helpers
		//================================================================================
		public override void UpdateImmediate()
		{
			if (!hasTarget)
			{
				return;
			}

			UpdateSpeedFactor();
			UpdatePosition(true);
			UpdateRotation(true);
		}

		void LateUpdate()
		{
			if (!hasTarget)
			{
				return;
			}

			UpdateRotation(false);
		}
		
		private void UpdatePosition(bool immediate)
		{
			ResetY();
			ResetXZ();

			// Snaps when immediate or when moveSpeed is 0 or less; otherwise it moves toward the
			// goal by a SpringLerp factor of moveSpeed and the frame time.
			_currentPosition = moveSpeed <= 0 || immediate
				? _targetPosition
				: Vector3.Lerp(_currentPosition, _targetPosition, NGUIMath.SpringLerp(moveSpeed, Time.deltaTime));
			myTransform.position = _currentPosition;
		}
		
		private void UpdateRotation(bool immediate)
		{
			ResetLookAt();

			_currentRotation = lookSpeed <= 0 || immediate
				? _targetRotation
				: Quaternion.Lerp(_currentRotation, _targetRotation, NGUIMath.SpringLerp(lookSpeed, Time.deltaTime));
			cameraTransform.rotation = _currentRotation;
		}

		/// <summary>
		/// In the editor, when the object is selected, draws a 200-unit line along its local z
		/// axis.
		/// </summary>
		void OnDrawGizmosSelected()
		{
			Gizmos.matrix = transform.localToWorldMatrix;
			Gizmos.DrawLine(new Vector3(0, 0, -100), new Vector3(0, 0, 100));
		}
	}
}
