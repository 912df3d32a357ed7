/*
 * Each frame, in edit and play mode, scales this object along direction so its length follows the
 * distance to point.
 */
using UnityEngine;
using Debug = UnityEngine.Debug;


namespace Vellatix.Dirt
{
	[ExecuteInEditMode]
	public class ScaleTo : MonoBehaviour
	{
		public Transform point;
		public Vector3 direction = Vector3.forward;
		public float baseScale = 1f;

		private void Update()
		{
			if (point == null) {
				return;
			}
			ForceUpdate();
		}

		public void ForceUpdate()
		{
			float distance = Vector3.Distance(transform.position, point.position);
			// Axes outside direction stay at 1; e.g. forward, baseScale 2 and distance 5 give
			// (1,1,2.5).
			transform.localScale = Vector3.one - direction + direction * (distance / baseScale);
		}
	}
}
