using FullSerializer;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix {
    /// <summary>
    /// Caches one clone per prefab. The prefab component, or the prefab's transform for
    /// GameObjects, serves as the key.
    /// </summary>
    public static class Singleton {
        private static Dictionary<Component, Component> _instances = new Dictionary<Component, Component>();

        public static T GetInstance<T> (this T prefab)
            where T : Component {

            Component component;
            // A destroyed clone compares false with Unity's null check, so a new clone is made in
            // that case. The stale entry is still in the dictionary, though, so it is overwritten
            // with the new clone.
            if (!_instances.TryGetValue (prefab, out component) || !component) {
                component      = prefab.Clone ();
                component.name = "@Singleton#" + prefab.name;
                _instances[prefab] = component;
            }

            return (T) component;
        }

        public static GameObject GetInstance (this GameObject prefab) {
            Component component;
            var       transform = prefab.transform;
            if (!_instances.TryGetValue (transform, out component) || !component) {
                component      = prefab.Clone ().transform;
                component.name = "@Singleton#" + prefab.name;
                _instances[transform] = component;
            }

            return ((Transform) component).gameObject;
        }
    }
}
