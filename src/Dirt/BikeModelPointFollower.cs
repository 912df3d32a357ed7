/*
 * Holds follow offsets and axis masks that are only used while editing; it runs in edit mode and
 * removes itself on Start during play.
 */
using UnityEngine;
using Debug = UnityEngine.Debug;


namespace Vellatix.Dirt
{
	[ExecuteInEditMode]
	public class BikeModelPointFollower : MonoBehaviour
	{
		public Transform source;
		public Vector3 deltaPosition;
		public Vector3 deltaAngles;
		public Vector3 positionMask = Vector3.one;
		public Vector3 anglesMask = Vector3.one;

		private void Start()
		{
			if (Application.isPlaying) {
				Destroy(this);
			}
		}
	}
}
