/*
 * Feeds device tilt into ride input as a key value. The view registers itself with RideInput while
 * enabled and removes itself when disabled.
 */
using UnityEngine;
using Vellatix;
using Vellatix.Dirt;

namespace Vellatix.Dirt
{
	public class GUIViewRideInputAcceleration : GUIView, IRideInputKey
	{
		public RideInputKeyInfo keyInfo;
		public float ratio = 1f;

		#region IRideInputKey

		RideInputKeyInfo IRideInputKey.info
		{
			get { return keyInfo; }
		}

		float IRideInputKey.value
		{
			// The value is the accelerometer's x axis times ratio, so x 0.5 with ratio 2 gives 1.
			// It is 0 on devices without an accelerometer.
			get { return SystemInfo.supportsAccelerometer ? Input.acceleration.x * ratio : 0f; }
		}

		#endregion

		private void OnEnable()
		{
			RideInput.AddInputKey(this);
		}

		private void OnDisable()
		{
			RideInput.RemoveInputKet(this);
		}
	}
}
