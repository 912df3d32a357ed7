/*
 * Registers one light with LightManager at a chosen depth, either through Load and Unload or, when
 * autoLoad is set, on each enable and disable of the component.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class LightLoader : MonoBehaviour
    {
        public bool autoLoad;
        public Light light;
        public int depth;

        public void Load()
        {
            LightManager.AddCustomLight(light, depth);
        }

        public void Unload()
        {
            // Removes every entry that matches this light and depth, so two Load calls are undone
            // by a single Unload.
            LightManager.RemoveCustomLights(light, depth);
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
