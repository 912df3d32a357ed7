using UnityEngine;

namespace Vellatix.Dirt
{
	/// <summary>
	/// Startp oint and rotatinfor player and camera
	/// </summary>
	public class TrackStart : MonoBehaviour
	{
		/// <summary>
		/// Transforms that place the players at spawn, the ride start and the camera.
		/// </summary>
		public Transform playersSpawnPoint;
		public Transform rideStartPoint;
		public Transform cameraStartPoint;
	}
}
