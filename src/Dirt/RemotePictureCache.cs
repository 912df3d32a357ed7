using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt {
	/// <summary>
	/// Component for loading/caching remote pictures from urls and being able to recv updates.
	/// </summary>
	public class RemotePictureCache : MonoBehaviour {
		private Dictionary<string, PictureData> _cache = new Dictionary<string, PictureData>();

		/// <summary>
		/// Fires whenever a remote picture is loaded and cached.
		/// </summary>
		public static event Action dataChanged;

		/// <summary>
		/// Gets the cached texture, kicks off a load given the specified url.
		/// Returns null if there is no cached texture.
		/// </summary>
		public Texture2D GetTexture(string url, bool load) {
			PictureData pic;
			if (_cache.TryGetValue(url, out pic))
				return pic.texture;
			// The entry is added before loading finishes, so repeat calls for the same url return
			// null until the texture arrives and never start a second load.
			if (load) {
				pic = new PictureData{url=url};
				_cache.Add(url, pic);
				StartCoroutine(C_LoadTexture(pic));
			}
			return null;
		}

		private IEnumerator C_LoadTexture(PictureData data) {
			var www = new WWW(data.url);
			yield return www;
			// The texture is stored whatever the download result; listeners are told on every
			// completed load.
			var texture = www.texture;
			data.texture = texture;
			CommonUtils.SafeInvoke(dataChanged);
		}

		private class PictureData {
			public string url;
			public bool loaded;
			public Texture2D texture;
		}
	}
}
