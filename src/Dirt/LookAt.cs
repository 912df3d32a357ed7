/*
 * Each frame, in edit and play mode, turns this object to face point, with its up direction taken
 * from normal rotated by relativeTo. ForceUpdate applies the same step on demand.
 */
using UnityEngine;
using Debug = UnityEngine.Debug;


namespace Vellatix.Dirt
{
	[ExecuteInEditMode]
	public class LookAt : MonoBehaviour
	{
		public Transform relativeTo;
		public Transform point;
		public Vector3 normal = Vector3.right;

		private Vector3 _currentNormal;
		private Vector3 _currentDirection;
		
		private void Update()
		{
			if (point == null) {
				return;
			}
			ForceUpdate();
		}

		public void ForceUpdate()
		{
			// Without a live relativeTo, normal is used in world space; e.g. the default right
			// with a root turned 90° about Y gives up (0,0,-1).
			_currentNormal = (relativeTo.IsAlive() ? relativeTo.rotation : Quaternion.identity) * normal;
			transform.LookAt(point, _currentNormal);
		}

		private void OnDrawGizmosSelected()
		{
			// Draws the up reference, then the facing direction in blue.
			Gizmos.DrawRay(transform.position, _currentNormal);
			Gizmos.color = Color.blue;
			Gizmos.DrawRay(transform.position, transform.forward);
		}
	}
}
