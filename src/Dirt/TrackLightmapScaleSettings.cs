/*
 * Maps materials to lightmap scales. GetScale returns the scale of the first entry whose non-null
 * material matches; otherwise it returns defaultScale, so an unlisted material gets 1.0 unless
 * defaultScale is changed.
 */
using System;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class TrackLightmapScaleSettings : MonoBehaviour
	{
		public float defaultScale = 1.0f;

		public MaterialScale[] materials;

		public float GetScale(Material material)
		{
			foreach (var m in materials)
			{
				if (m.material != null && m.material == material)
				{
					return m.scale;
				}
			}

			return defaultScale;
		}

		[Serializable]
		public class MaterialScale
		{
			public Material material;
			public float scale;
		}
	}
}
