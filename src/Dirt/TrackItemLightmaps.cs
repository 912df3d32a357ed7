/*
 * Applies baked lightmaps to a track item's renderers at runtime. For each child path,
 * TrackItemLightmaps stores a lightmap index and a scale-offset. On Start, unless manualLoading is
 * set, it finds each child's MeshRenderer, loads the texture keyed by that index through DBUtils,
 * and passes it to LightmapUtils.AddLightmap. AddLightmap registers the texture in the global
 * LightmapSettings.lightmaps array, reusing the slot of an identical texture or appending a new
 * one. It then points the renderer at that slot, so items loaded at different times share one
 * array.
 */
using System;
using UnityEngine;

namespace Vellatix.Dirt
{
    public static class LightmapUtils
    {
        /// <summary>
        /// The scale-offset is set even when lightmap is null; in that case the index stays as it
        /// is and false is returned.
        /// </summary>
        public static bool AddLightmap(Renderer target, Texture2D lightmap, Vector4 offsetScale)
        {
            target.lightmapScaleOffset = offsetScale;
            if (lightmap == null)
                return false;

            var lightmaps = LightmapSettings.lightmaps;

            // Remove broken lightmaps from scene
            if (lightmaps.Any(d => d.lightmapColor == null))
            {
                lightmaps = lightmaps
                    .Where(s => s.lightmapColor != null)
                    .ToArray();
                LightmapSettings.lightmaps = lightmaps;
            }

            // Find lightmap index and add new if not exists
            var index = lightmaps.FirstIndexOf(d => d.lightmapColor == lightmap);
            if (index == -1)
            {
                // The settings array is rebuilt one slot longer and assigned back as a whole.
                var newLightmaps = new LightmapData[lightmaps.Length + 1];
                index = lightmaps.Length;
                lightmaps.CopyTo(newLightmaps, 0);
                newLightmaps[index] = new LightmapData {lightmapColor = lightmap};
                LightmapSettings.lightmaps = newLightmaps;
            }

            // Use index from settings
            target.lightmapIndex = index;

            return true;
        }

        /// <summary>
        /// Reads the two renderer values that ModelLightmapData records: the lightmap index and the
        /// scale-offset.
        /// </summary>
        public static void GetLightmapSettings(Renderer target, out int index, out Vector4 offsetScale)
        {
            index = target.lightmapIndex;
            offsetScale = target.lightmapScaleOffset;
        }
    }

    public class TrackItemLightmaps : MonoBehaviour
    {
        [Serializable]
        public class ModelLightmapData
        {
            /// <summary>
            /// A path relative to this transform, as passed to Transform.Find.
            /// </summary>
            public string path;
            public Material material;
            /// <summary>
            /// Used to build the lightmap key; a negative value means this entry has no lightmap.
            /// </summary>
            public int lightmapIndex;
            public Vector4 lightmapOffsetScale;
        }

        public bool manualLoading;
        public ModelLightmapData[] lightmaps;

        void Start()
        {
            if (!manualLoading)
                LoadLightmaps();
        }

        public void LoadLightmaps()
        {
            LoadLightmapsInternal(false);
        }

        /// <summary>
        /// LoadLightmaps passes false, so missing paths or renderers are skipped silently there.
        /// </summary>
        void LoadLightmapsInternal(bool log)
        {
            var filters = GetComponentsInChildren<MeshFilter>();
            foreach (var lightmapData in lightmaps.OrEmpty())
            {
                var path = lightmapData.path;
                var findTransform = transform.Find(path);
                if (findTransform == null)
                {
                    if (log)
                        Debug.LogWarningFormat(this, "No GameObject at path \"{0}\"", path);
                    continue;
                }
                var target = findTransform.GetComponent<MeshRenderer>();
                if (target == null)
                {
                    if (log)
                        Debug.LogWarningFormat(this, "No Renderer at path \"{0}\"", path);
                    continue;
                }
                InitializeLightmap(target, lightmapData);
            }
        }

        /// <summary>
        /// Loads the texture stored under this item's database entry, at the key built for the
        /// index.
        /// </summary>
        public Texture2D LoadLightmap(int index)
        {
            DBItem self = DBUtils.GetDBItem(this);
            string key = GetLightmapKey(index);
            return DBUtils.Load<Texture2D>(self, key);
        }

        public static string GetLightmapKey(int index)
        {
            // The index is zero-padded to two digits: 3 gives "Lightmap03" and 12 gives
            // "Lightmap12".
            return "Lightmap" + index.ToString("D2");
        }

        public void InitializeLightmap(Renderer target, ModelLightmapData data)
        {
            // A negative index skips the entry and leaves the renderer's lightmap settings
            // untouched.
            if (data.lightmapIndex < 0)
                return;
            var lightmap = LoadLightmap(data.lightmapIndex);
            LightmapUtils.AddLightmap(target, lightmap, data.lightmapOffsetScale);
        }
    }
}
