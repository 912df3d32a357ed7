/*
 * Provides a context menu command that looks up the TrackItem on the same object.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class TrackModelCameraData : MonoBehaviour
	{
		[ContextMenu("Reset points")]
		public void ResetPoints()
		{
			var item = GetComponent<TrackItem>();
		}
	}
}
