/*
 * Drives a HingeJoint motor on each physics step. Braking takes priority and drives the joint
 * toward zero velocity. Otherwise throttle spins it toward maxSpeed, and with neither input the
 * motor is switched off. It can also snap its body to the connected anchor every step. Dying
 * destroys the joint, which makes FixedUpdate return early.
 */
using UnityEngine;

namespace Vellatix.Dirt {
	public class BikePhysicalWheelHingeJoint : BikePhysicalWheel {

		[SerializeField] private bool _autoFixPosition;

		private HingeJoint _joint;
		private Rigidbody _rigidbody;
		private Transform _connectedBody;

		private float _brakeTorque;
		private float _motorTorque;

		/// <summary>
		/// Treats maxSpeed as degrees per second, the unit of the joint's targetVelocity; for
		/// example, 720 gives 120 rpm.
		/// </summary>
		public float maxRpm { get { return maxSpeed / 360f * 60f; } }

		#region Monobehaviour methods

		protected override void Init() {
			_joint = GetComponent<HingeJoint>();
			_rigidbody = GetComponent<Rigidbody>();
			// Requires a HingeJoint with a connected body on this object.
			_connectedBody = _joint.connectedBody.transform;
		}

		protected override void OnDie() {
			Destroy(_joint);
		}

		private void FixedUpdate() {
			if (!_joint)
				return;

			JointMotor motor = new JointMotor();

			_brakeTorque = brakeInput * brakeForce;
			_motorTorque = motorInput * motorForce;

			if (_brakeTorque > 0) {
				motor.force = _brakeTorque * brakeFactor;
				motor.freeSpin = false;
				motor.targetVelocity = 0;
				_joint.motor = motor;
				_joint.useMotor = true;
			} else if (_motorTorque > 0) {
				motor.force = _motorTorque * motorFactor;
				motor.freeSpin = true;
				motor.targetVelocity = maxSpeed;
				_joint.motor = motor;
				_joint.useMotor = true;
			} else {
				_joint.useMotor = false;
			}

			if (_autoFixPosition) {
				FixPosition();
			}
		}
		
		#endregion

		private void FixPosition() {
			Vector3 anchor = _connectedBody.TransformPoint(_joint.connectedAnchor);
			_rigidbody.MovePosition(anchor);
		}
	}
}
