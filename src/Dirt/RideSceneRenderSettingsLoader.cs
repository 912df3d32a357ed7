/*
 * Once at Start, looks up the current ride scene through TrackUtils, loads its "RenderSettings"
 * entry through DBUtils and registers it with RenderSettingsManager at the given depth. OnDestroy
 * removes it again.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class RideSceneRenderSettingsLoader : MonoBehaviour
    {
        public int depth;
        SceneRenderSettings _settings;

        void Start()
        {
            var scene = TrackUtils.GetCurrentScene(true);
            if (scene == null)
                return;
            _settings = DBUtils.Load<SceneRenderSettings>(scene, "RenderSettings");
            // A missing entry only logs a warning, and _settings stays null, so OnDestroy removes
            // nothing.
            if (_settings == null)
            {
                Debug.LogWarningFormat(scene, "Scene {0} doesn't have render settings", scene.name);
                return;
            }
            RenderSettingsManager.AddCustomSettings(_settings, depth);
        }

        void OnDestroy()
        {
            if (_settings != null)
                RenderSettingsManager.RemoveCustomSettings(_settings, depth);
        }
    }
}
