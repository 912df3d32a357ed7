/*
 * Registers one SceneRenderSettings asset with RenderSettingsManager at a chosen depth, either
 * manually through Load and Unload or on enable and disable when autoLoad is set. The highest
 * registered depth becomes the active settings.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class RenderSettingsLoader : MonoBehaviour
    {
        public bool autoLoad;
        public SceneRenderSettings settings;
        public int depth;

        public void Load()
        {
            RenderSettingsManager.AddCustomSettings(settings, depth);
        }

        public void Unload()
        {
            RenderSettingsManager.RemoveCustomSettings(settings, depth);
        }

        void OnEnable()
        {
            if (autoLoad)
                Load();
        }

        void OnDisable()
        {
            if (autoLoad)
                Unload();
        }
    }
}
