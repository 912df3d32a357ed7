/*
 * Restores baked lightmaps for a prefab at load: its serialized lightmap textures are merged into
 * the scene's global lightmap list, and each recorded renderer gets its index remapped into that
 * list plus its saved scale and offset. The global lightmaps mode is also switched to the
 * serialized one.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrefabLightmapData : MonoBehaviour {

    [System.Serializable]
    struct RendererInfo
    {
        public Renderer renderer;
        public int lightmapIndex;
        public Vector4 lightmapOffsetScale;
    }

    [SerializeField]
    RendererInfo[] _renderers;

    [SerializeField]
    Texture2D[] _lightmaps;

    [SerializeField]
    LightmapsMode _lightmapsMode;

    void Awake()
    {
        InitLightmaps();
    }

    static int[] AddLightmaps(Texture2D[] textures)
    {
        var lightmaps = LightmapSettings.lightmaps;

        var finalLightmaps = new List<LightmapData>();

        // Maps each position in textures to its slot in the global list, e.g. with 3 scene
        // lightmaps and textures A, B, C where A is already slot 1, the result is 1, 3, 4.
        int[] indexes = new int[textures.Length];


        for(int i=0; i< textures.Length; i++)
        {
            var tex = textures[i];

            int? index = null;

            //поиск в старых
            for (int j = 0; j < lightmaps.Length && !index.HasValue; j++)
            {
                var lightmap = lightmaps[j];
                if (lightmap.lightmapColor == tex)
                    index = j;
            }

            if (!index.HasValue)
            {
                // New slots follow the existing ones in the order they are met.
                index = lightmaps.Length + finalLightmaps.Count;
                finalLightmaps.Add(new LightmapData { lightmapColor = tex });
            }

            indexes[i] = index.Value;
        }

        if (finalLightmaps.Count > 0)
        {
            var newLightmaps = new LightmapData[lightmaps.Length + finalLightmaps.Count];
            lightmaps.CopyTo(newLightmaps, 0);

            for (int i = 0; i < finalLightmaps.Count; i++)
                newLightmaps[lightmaps.Length + i] = finalLightmaps[i];


            LightmapSettings.lightmaps = newLightmaps;
        }

        return indexes;
    }

    static void InitRendererLightmaps(RendererInfo[] renderersData, int[] lightmaps)
    {
        foreach (var info in renderersData)
        {
            // Each renderer's saved index points into _lightmaps, so it must be within that
            // array's range.
            info.renderer.lightmapIndex = lightmaps[info.lightmapIndex];
            info.renderer.lightmapScaleOffset = info.lightmapOffsetScale;
        }
    }



    public void InitLightmapsMode()
    {
        if (_lightmapsMode != LightmapSettings.lightmapsMode)
        {
            Debug.LogWarning("Change lightmaps mode to " + _lightmapsMode);
            LightmapSettings.lightmapsMode = _lightmapsMode;
        }
    }

    [ContextMenu("Load lightmaps")]
    public void InitLightmaps()
    {
        InitLightmapsMode();
        InitRendererLightmaps(_renderers, AddLightmaps(_lightmaps));
    }

}
