/*
 * Sets the camera's field of view from the screen aspect ratio, going from minFov at minAspect to
 * maxFov at maxAspect. It is recomputed at Start and on every UICamera screen-resize event while
 * the component is enabled.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	[RequireComponent(typeof(Camera))]
	public class CameraFOV : MonoBehaviour
	{
		private Camera _camera;

		public float minFov = 40;
		public float maxFov = 50;
		public float minAspect = 1.33333333f;
		public float maxAspect = 1.77777777f;

		//================================================================================
		// Initialization
		//================================================================================
		void Awake()
		{
			_camera = GetComponent<Camera>();
		}

		void Start()
		{
			ResetFov();
		}

		void OnEnable()
		{
			UICamera.onScreenResize += ResetFov;
		}

		void OnDisable()
		{
			UICamera.onScreenResize -= ResetFov;
		}
		
		public void ResetFov()
		{
			// Example: 1920x1080 gives 1.777, so 50; 1024x768 gives 1.333, so 40; an aspect of
			// 1.555 gives 45. InverseLerp clamps, so wider or narrower screens stay at the end
			// values.
			var aspect = (float)Screen.width / Screen.height;
			_camera.fieldOfView = Mathf.Lerp(
				minFov, maxFov,
				Mathf.InverseLerp(minAspect, maxAspect, aspect));
		}
	}
}
