/*
 * On each physics step it copies this object's position, its rotation, or both onto target. It
 * disables itself once target is no longer alive.
 */
using UnityEngine;
using Callback = Vellatix.Applet.Callback;
using Debug = UnityEngine.Debug;


namespace Vellatix.Dirt
{
	public class PointVisualSync : MonoBehaviour
	{
		public Transform target;
		public bool syncPosition;
		public bool syncRotation;
		public bool syncScale;

		private void FixedUpdate()
		{
			if (!target.IsAlive()) {
				enabled = false;
				return;
			}

			Transform t = transform;
			if (syncPosition) {
				target.position = t.position;
			}
			if (syncRotation) {
				target.rotation = t.rotation;
			}
			
		}
	}
}
