/*
 * Feeds a MotoWheelCustom through UpdateWheel, which is not a Unity callback. It reduces motor
 * force by a curve of forward speed, then passes brake, drag and slide values.
 */
using Vellatix.MotoPhysics;
using UnityEngine;

namespace Vellatix.Dirt {
	public class BikeWheelGMP : BikePhysicalWheel {
		public float dragForce;
		public float slideForce;
		public AnimationCurve powerAttenuationCurve;
		
		private MotoWheelCustom _wheel;
		
		public override float rpm { get { return _wheel.rpm; } }

		#region Monobehaviour methods

		protected override void Init() {
			_wheel = GetComponent<MotoWheelCustom>();
		}

		public void UpdateWheel() {
			float attenuation = powerAttenuationCurve.Evaluate(Mathf.InverseLerp(0, maxSpeed, rigidbody.velocity.z));
			float power = (1-attenuation) * currentMotor;
			_wheel.UpdatePower(power);
			_wheel.UpdateBrake(currentBrake);
			_wheel.UpdateDrag(dragForce);
			_wheel.UpdateSlide(slideForce);
		}

		#endregion
	}
}
