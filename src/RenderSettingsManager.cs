/*
 * Chooses which SceneRenderSettings are applied. Custom settings registered with a depth form a
 * static list, and the entry with the highest depth wins; when none are registered, a snapshot of
 * the scene's own settings is used. Awake creates that snapshot as a runtime ScriptableObject and
 * fills it from the current render settings; each active-scene change refreshes it and forces a
 * reapply. Changes reach RenderSettingsUtils.Init only when the chosen entry differs, and
 * OnDestroy destroys the snapshot object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Vellatix
{
    public class RenderSettingsManager : MonoBehaviour
    {
        static List<RenderSettingsData> _layers = new List<RenderSettingsData>();
        /// <summary>
        /// The scene snapshot is kept outside _layers, and its depth 0 is never compared, so even a
        /// custom layer with a negative depth wins over it.
        /// </summary>
        static RenderSettingsData _sceneSettings;
        static RenderSettingsData _activeSettings;

        void Awake()
        {
            _sceneSettings = new RenderSettingsData
            {
                depth = 0,
                settings = ScriptableObject.CreateInstance<SceneRenderSettings>()
            };
            _activeSettings = _sceneSettings;
            LoadCurrentSceneSettings();
        }

        public void LoadCurrentSceneSettings()
        {
            // Overwrites the snapshot in place, so _activeSettings, when it points at the
            // snapshot, sees the new values.
            RenderSettingsUtils.CopyFromCurrentSettings(_sceneSettings.settings);
        }

        void OnEnable()
        {
            SceneManager.activeSceneChanged += OnActiveSceneChanged;
        }

        void OnDisable()
        {
            SceneManager.activeSceneChanged -= OnActiveSceneChanged;
        }

        void OnActiveSceneChanged(Scene previousScene, Scene activeScene)
        {
            LoadCurrentSceneSettings();
            // Forced because the snapshot entry is the same object after a reload, so the
            // reference check alone would skip reapplying it.
            UpdateCurrentSceneSettings(true);
        }

        static RenderSettingsData GetActiveSettings()
        {
            // Example: layers at depths -1 and 3 select the depth-3 entry; with no layers, the
            // scene snapshot is selected.
            return _layers.MaxElementOrDefault(c => c.depth) ?? _sceneSettings;
        }

        public static void UpdateCurrentSceneSettings(bool force)
        {
            var currentSettings = GetActiveSettings();
            // Compares entry objects, not assets, so each registration is a distinct entry.
            if (_activeSettings != currentSettings || force)
            {
                _activeSettings = currentSettings;
                if (_activeSettings != null)
                    RenderSettingsUtils.Init(_activeSettings.settings);
            }
        }

        public static void AddCustomSettings(SceneRenderSettings settings, int depth)
        {
            _layers.Add(new RenderSettingsData {settings = settings, depth = depth});
            UpdateCurrentSceneSettings(false);
        }

        public static void RemoveCustomSettings(SceneRenderSettings settings, int depth)
        {
            // Removes every entry that matches both the asset and the depth, and updates only when
            // something was removed.
            if (_layers.RemoveAll(s => s.settings == settings && s.depth == depth) > 0)
                UpdateCurrentSceneSettings(false);
        }

        void OnDestroy()
        {
            // Destroy SceneSettings
            if (_sceneSettings != null && _sceneSettings.settings != null)
                ObjectUtils.DestroySelf(_sceneSettings.settings);
        }

        class RenderSettingsData
        {
            public int depth;
            public SceneRenderSettings settings;
        }
    }
}
