/*
 * Drives a bike wheel through a Unity HingeJoint motor. Each update sets the joint to brake, drive
 * or spin freely, then moves the wheel's rigidbody back to the joint's connected anchor.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class HingeJointBikeWheel : BikeWheel
	{
		[SerializeField]
		private AnimationCurve _torqueByRpm;
		private HingeJoint _joint;
		private Rigidbody _rigidbody;
		private Transform _connectedBody;
		
		private float _brakeTorque;
		private float _motorTorque;
		
		
		/// <summary>
		/// Gets the max rpm.
		/// </summary>
		/// <value>The max rpm.</value>
		public float maxRpm {
			get {
				return maxSpeed / 360f * 60f;
			}
		}

		/// <summary>
		/// Requires a HingeJoint whose connectedBody is set, plus a Rigidbody on the same object.
		/// </summary>
		protected override void Init ()
		{
			_joint = GetComponent<HingeJoint> ();
			_rigidbody = GetComponent<Rigidbody> ();
			_connectedBody = _joint.connectedBody.transform;
		}
		
		protected override void OnDie ()
		{
			// After the joint is destroyed, UpdateWheel returns early on every later call.
			Destroy (_joint);
		}
		
		protected override void UpdateWheel ()
		{
			if (!_joint) {
				return;
			}
			
			JointMotor motor = new JointMotor ();
			
			
			_brakeTorque = brakeInput * brakeForce;
			_motorTorque = motorInput * motorForce;
			
			// Braking wins whenever its torque is positive, even while motor input is also
			// applied.
			if (_brakeTorque > 0f) {
				motor.force = _brakeTorque * brakeFactor;
				// A non-free-spinning motor with zero target velocity resists rotation with up to
				// the brake force.
				motor.freeSpin = false;
				motor.targetVelocity = 0f;
				
				_joint.motor = motor;
				_joint.useMotor = true;
				
			} else if (_motorTorque > 0f) {
				motor.force = _motorTorque * motorFactor;
				// freeSpin lets the motor push towards maxSpeed without braking the wheel when it
				// turns faster.
				motor.freeSpin = true;
				motor.targetVelocity = maxSpeed;
				
				_joint.motor = motor;
				_joint.useMotor = true;
			} else {
				// With neither input, the motor is released and the wheel rolls freely.
				_joint.useMotor = false;
			}
			
			FixPosition ();
		}
		
		
		private void FixPosition ()
		{	
			// Pins the wheel to the anchor's current world position so the joint cannot drift
			// apart.
			Vector3 anchor = _connectedBody.TransformPoint (_joint.connectedAnchor);
			_rigidbody.MovePosition (anchor);
			
		}
	}
}
