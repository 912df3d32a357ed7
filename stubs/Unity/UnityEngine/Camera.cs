// Stands in for the Unity engine (UnityEngine.Camera): plain, nothing rendered; points are projected with a plain perspective.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public RenderTexture targetTexture;
		public bool forceIntoRenderTexture;
		public int cullingMask = -1;

		// The first enabled camera tagged MainCamera, else the first enabled camera.
		public static Camera main
		{
			get
			{
				var cameras = FindObjectsOfType<Camera>();
				if (cameras == null)
					return null;
				Camera first = null;
				foreach (var camera in cameras)
				{
					if (camera == null || !camera.isActiveAndEnabled)
						continue;
					if (camera.CompareTag("MainCamera"))
						return camera;
					// Unlike Unity, whose Camera.main gives null when no enabled camera is tagged
					// MainCamera, this stub falls back to the first enabled camera it finds.
					if (first == null)
						first = camera;
				}
				return first;
			}
		}

		public int pixelWidth { get { return Mathf.RoundToInt((targetTexture != null ? targetTexture.width : Screen.width) * rect.width); } }
		public int pixelHeight { get { return Mathf.RoundToInt((targetTexture != null ? targetTexture.height : Screen.height) * rect.height); } }
		public float aspect { get { return pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; } }

		public void Render()
		{
		}

		public void ResetAspect()
		{
		}

		// Screen pixels with z the distance in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var local = transform.InverseTransformPoint(position);
			float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * local.z;
			if (h == 0f)
				return new Vector3(pixelWidth * 0.5f, pixelHeight * 0.5f, 0f);
			return new Vector3((local.x / (h * aspect) + 1f) * 0.5f * pixelWidth, (local.y / h + 1f) * 0.5f * pixelHeight, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * position.z;
			float x = pixelWidth > 0 ? (position.x / pixelWidth * 2f - 1f) * h * aspect : 0f;
			float y = pixelHeight > 0 ? (position.y / pixelHeight * 2f - 1f) * h : 0f;
			return transform.TransformPoint(new Vector3(x, y, position.z));
		}
	}
}
