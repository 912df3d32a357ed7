/*
 * Drives a bike wheel by adding relative torque to its rigidbody. The torque is proportional to
 * the gap between the current and target angular speed, capped by the force.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class TorqueBikeWheel : BikeWheel
	{
		
		
		private float _brakeTorque;
		private float _motorTorque;
		
		protected override void UpdateWheel ()
		{
			// Both torques are computed every update, but at most one is applied.
			_brakeTorque = brakeInput * GetTorque (curentAngularSpeed, 0f, brakeForce);
			_motorTorque = motorInput * GetTorque (curentAngularSpeed, maxSpeed, motorForce);
			
			// Brake takes priority over motor when both inputs are positive.
			if (brakeInput > 0f) {
				UseTorque (_brakeTorque * brakeFactor, ForceMode.VelocityChange);
			} else if (motorInput > 0f) {
				UseTorque (_motorTorque * motorFactor, ForceMode.VelocityChange);
			}
			
		}
		
		private void UseTorque (float torque, ForceMode mode)
		{
			// Zero torque is skipped, and the torque is applied around the local x axis.
			if (Mathf.Abs (torque) > 0)
				rigidbody.AddRelativeTorque (torque, 0, 0, mode);
		}
		
		private float GetTorque (float currentSpeed, float targetSpeed, float force)
		{
			// Example: current 10, target 30 and force 50 give 20. Braking from 10 with force 4
			// gives -4, which opposes rotation.
			return Mathf.Clamp (targetSpeed - currentSpeed, -force, force);
		}
	}
}
