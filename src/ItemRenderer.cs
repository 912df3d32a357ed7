/*
 * Renders a camera view into textures, one queued request at a time. Each MakeTexture overload
 * fills in the defaults and enqueues a request, and a coroutine is started only if none is
 * running. For each request the coroutine runs the optional preRender enumerator and then renders
 * with its own light and ambient color into a temporary RenderTexture. It copies the pixels into a
 * new Texture2D, restores the previous state and passes the texture to the callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix {
	/// <summary>
	/// Renders models into textures.
	/// </summary>
	public class ItemRenderer : MonoBehaviour {
		[SerializeField]  protected Camera camera;
		[SerializeField]  protected Light light;

		private Queue<IconRequest> _requests = new Queue<IconRequest>();
		private bool               _working;

		[SerializeField]  protected int defaultImageWidth = 256;
		[SerializeField]  protected int defaultImageHeight = 256;
		[SerializeField]  protected int defaultDepthBuffer = 16;
		[SerializeField]  protected TextureFormat defaultTextureFormat = TextureFormat.ARGB32;
		[SerializeField]  protected Color ambientColor = Color.white;

		/// <summary>
		/// The camera and light stay disabled except during a render in C_MakeTexture, so they do
		/// not draw on other frames.
		/// </summary>
		private void Awake() {
			camera.enabled = false;
			light.enabled = false;
			camera.forceIntoRenderTexture = true;
		}

		public void MakeTexture(IEnumerator preRender, Action<Texture2D> callback) {
			MakeTexture(preRender, defaultImageWidth, defaultImageHeight, defaultDepthBuffer, defaultTextureFormat, callback);
		}

		public void MakeTexture(IEnumerator preRender, int width, int height, Action<Texture2D> callback) {
			MakeTexture(preRender, width, height, defaultDepthBuffer, defaultTextureFormat, callback);
		}

		public void MakeTexture(IEnumerator preRender, int width, int height, int depthBuffer, TextureFormat format, Action<Texture2D> callback) {
			_requests.Enqueue(new IconRequest {width=width, height=height, depthBuffer=depthBuffer, format=format, preRender=preRender, callback=callback});
			// While a drain loop is running, a new request is picked up by that loop, so only one
			// coroutine runs at a time.
			if(!_working)
				StartCoroutine(C_MakeTexture());
		}

		private IEnumerator C_MakeTexture() {
			_working = true;
			while(_requests.Count > 0) {
				var request = _requests.Dequeue();

				if (request.preRender != null) {
					// Passing on preRender's yields lets scene setup span frames before the
					// render.
					while (request.preRender.MoveNext())
						yield return request.preRender.Current;
				}

				camera.enabled = true;
				light.enabled = true;

				var rt = RenderTexture.GetTemporary(request.width, request.height, request.depthBuffer);
				camera.targetTexture = rt;
				RenderTexture.active = rt;
				// The ambient sky color is a global setting, so the old value is saved and
				// restored after the render.
				var currentAmbientColor = RenderSettings.ambientSkyColor;
				RenderSettings.ambientSkyColor = ambientColor;
				camera.Render();

				var cameraImage = new Texture2D(rt.width, rt.height, request.format, false);
				// ReadPixels copies from RenderTexture.active, which is why rt was made active
				// above. With the defaults this reads the full 256x256 area.
				cameraImage.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
				cameraImage.Apply(false);

				RenderTexture.ReleaseTemporary(rt);
				RenderTexture.active = null;
				camera.targetTexture = null;

				light.enabled = false;
				camera.enabled = false;
				RenderSettings.ambientSkyColor = currentAmbientColor;

				CommonUtils.SafeInvoke(request.callback, cameraImage);
				yield return 0;
			}
			_working = false;
		}

		private struct IconRequest {
			public int width, height, depthBuffer;
			public TextureFormat format;
			public IEnumerator  preRender;
			public Action<Texture2D> callback;
		}
	}
}
