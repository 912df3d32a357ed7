/*
 * Keeps one static list of lights tagged with depths and enables only the lights whose depth
 * equals the highest depth present, disabling the rest. Scene lights collected at Awake or on an
 * active-scene change get int.MinValue, so any light registered through AddCustomLight outranks
 * them. Each add or remove recomputes the highest depth and touches enabled flags only when it
 * differs from the last applied depth, unless forced.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Vellatix.Dirt
{
    public class LightManager : MonoBehaviour
    {
        #region Private Methods

        /// <summary>
        /// The depth computed at the last update; null means the list was empty then, and in that
        /// case no enabled flags were touched.
        /// </summary>
        static int? _activeDepth;
        static List<LightData> _lights = new List<LightData>();

        void Awake()
        {
            LoadCurrentSceneLights();
        }

        /// <summary>
        /// Replaces only entries flagged isSceneLight and keeps custom ones; it takes lights whose
        /// GameObject has activeSelf set and that have no SubScene among their parents. It sets no
        /// enabled flags itself, which is why OnActiveSceneChanged follows it with a forced update.
        /// </summary>
        public void LoadCurrentSceneLights()
        {
            // Remove old light data
            _lights.RemoveAll(i => i.isSceneLight);

            // Get scene lights data
            _lights.AddRange(GameObject
                .FindObjectsOfType<Light>()
                .Where(l => l.gameObject.activeSelf)
                .Where(l => l.GetComponentInParent<SubScene>() == null)
                .Select(l => new LightData {light = l, depth = int.MinValue, isSceneLight = true}));
        }

        void OnEnable()
        {
            SceneManager.activeSceneChanged += OnActiveSceneChanged;
        }

        void OnDisable()
        {
            SceneManager.activeSceneChanged -= OnActiveSceneChanged;
        }

        void OnActiveSceneChanged(Scene previousScene, Scene nextScene)
        {
            LoadCurrentSceneLights();
            // Forced because the highest depth can stay the same while the scene lights are new,
            // and their enabled flags still need setting.
            UpdateCurrentSceneLightData(true);
        }

        static int? GetActiveLightDepth()
        {
            // Example: entries at int.MinValue and 5 give 5; with no entries, the null check
            // yields a null depth.
            var activeItem = _lights.MaxElementOrDefault(i => i.depth);
            return activeItem != null ? activeItem.depth : new int?();
        }

        public static void UpdateCurrentSceneLightData(bool force)
        {
            int? currentDepth = GetActiveLightDepth();
            if (_activeDepth != currentDepth || force)
            {
                _activeDepth = currentDepth;
                if (_activeDepth != null)
                    UseLightData(_activeDepth.Value);
            }
        }

        /// <summary>
        /// Ties are allowed, so two custom lights at depth 5 both stay on while scene lights go
        /// off. If one Light appears in several entries, the last entry in list order decides its
        /// flag.
        /// </summary>
        static void UseLightData(int depth)
        {
            foreach (var lightData in _lights)
                lightData.light.enabled = lightData.depth == depth;
        }

        #endregion

        #region Static Methods

        public static void AddCustomLight(Light light, int depth)
        {
            // Duplicates are not checked, so adding the same light and depth twice creates two
            // entries.
            _lights.Add(new LightData {light = light, depth = depth});
            UpdateCurrentSceneLightData(false);
        }

        public static void RemoveCustomLights(Light light, int depth)
        {
            // Updates only when something was actually removed.
            if (_lights.RemoveAll(i => i.light == light && i.depth == depth) > 0)
                UpdateCurrentSceneLightData(false);
        }

        #endregion

        class LightData
        {
            public bool isSceneLight;
            public int depth;
            public Light light;
        }
    }
}
