/*
 * Saves and restores Unity's global RenderSettings through a SceneRenderSettings asset. Init
 * copies every stored field onto RenderSettings, and CopyFromCurrentSettings does the reverse.
 * Capturing a scene's settings and calling Init later therefore reapplies them. Both methods cover
 * the same twelve fields, so a field added to the asset must be added to both to round-trip.
 */
using UnityEngine;

namespace Vellatix
{
    public static class RenderSettingsUtils
    {
        public static void Init(this SceneRenderSettings settings)
        {
            RenderSettings.ambientLight = settings.ambientColor;
            RenderSettings.flareStrength = settings.flareStrength;
            RenderSettings.fog = settings.fog;
            RenderSettings.fogColor = settings.fogColor;
            RenderSettings.fogDensity = settings.fogDensity;
            RenderSettings.fogMode = settings.fogMode;
            RenderSettings.haloStrength = settings.haloStrength;
            // The linear start and end distances matter only in Linear fog mode; fogDensity
            // applies to the exponential modes.
            RenderSettings.fogEndDistance = settings.linearFogEnd;
            RenderSettings.fogStartDistance = settings.linearFogStart;
            RenderSettings.skybox = settings.skyboxMaterial;
            RenderSettings.customReflection = settings.customReflection;
            RenderSettings.defaultReflectionMode = settings.defaultReflectionMode;
        }

        public static void CopyFromCurrentSettings(this SceneRenderSettings settings)
        {
            // Overwrites every stored field; an asset edited this way keeps nothing of its
            // previous values.
            settings.ambientColor = RenderSettings.ambientLight;
            settings.flareStrength = RenderSettings.flareStrength;
            settings.fog = RenderSettings.fog;
            settings.fogColor = RenderSettings.fogColor;
            settings.fogDensity = RenderSettings.fogDensity;
            settings.fogMode = RenderSettings.fogMode;
            settings.haloStrength = RenderSettings.haloStrength;
            settings.linearFogEnd = RenderSettings.fogEndDistance;
            settings.linearFogStart = RenderSettings.fogStartDistance;
            settings.skyboxMaterial = RenderSettings.skybox;
            settings.customReflection = RenderSettings.customReflection;
            settings.defaultReflectionMode = RenderSettings.defaultReflectionMode;
        }
    }

    public class SceneRenderSettings : ScriptableObject
    {
        /// <summary>
        /// Defaults for a new asset: dim grey ambient light, fog off, and exponential-squared fog
        /// at density 0.01 if fog is turned on.
        /// </summary>
        public Color ambientColor = new Color(0.2f, 0.2f, 0.2f);
        public Cubemap customReflection;
        public UnityEngine.Rendering.DefaultReflectionMode defaultReflectionMode;
        public float flareStrength = 1;
        public bool fog = false;
        public Color fogColor = new Color(0.5f, 0.5f, 0.5f);
        public FogMode fogMode = FogMode.ExponentialSquared;
        public float fogDensity = 0.01f;
        public float haloStrength = 0.5f;
        /// <summary>
        /// Used only in Linear fog mode, as distances from the camera.
        /// </summary>
        public float linearFogEnd = 300.0f;
        public float linearFogStart = 0.0f;
        public Material skyboxMaterial;
    }
}
