/*
 * Renders bike part icons at runtime and caches them in a static table keyed by part and style,
 * and defines a server cache that links upgrade data to owned parts. The first request for a key
 * is stored at once. The scene instance then loads the prefab, places and scales it at the pivot
 * and applies style materials, handing that setup to ItemRenderer. ItemRenderer's callback stores
 * the texture, removes the clone and raises updated with the key. Icons stay null until then, so
 * listeners should query again on updated.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace Vellatix.Dirt
{
    [RequireComponent(typeof(ItemRenderer))]
    public class BikePartRenderer : MonoBehaviour
    {
        /// <summary>
        /// Shared by all instances and never cleared here; one entry per key, holding the texture
        /// once its render has finished.
        /// </summary>
        private static Dictionary<int, RenderRequest> _requests = new Dictionary<int, RenderRequest>();
        /// <summary>
        /// Set in Awake, so the last renderer to wake serves every static request; requests made
        /// before any Awake are dropped with a warning.
        /// </summary>
        private static BikePartRenderer _instance;

        [SerializeField]
        private Transform _pivot;
        [SerializeField]
        private int _materialIndex;
        /// <summary>
        /// Multiplied per axis by the half size of the part's bounds to pick a scale; left at zero,
        /// parts keep their size.
        /// </summary>
        [SerializeField]
        private Vector3 _scaleFactor = Vector3.zero;
        [SerializeField]
        private bool _debugMode;
        private ItemRenderer _renderer;

        public static event Action<int> updated;

        private void Awake()
        {
            _instance = this;
            _renderer = GetComponent<ItemRenderer>();
        }

        /// <summary>
        /// Parts sharing both part info and style share one key and one icon, whatever else differs
        /// in their data.
        /// </summary>
        public static int GetIconKey(BikePartData partData)
        {
            var partHash = partData.partInfo.GetHashCode();
            var styleHash = partData.styleInfo.GetHashCode();

            var key = CommonUtils.MergeHashcode(partHash, styleHash);
            return key;
        }

        public static bool HasIcon(BikePartData partData)
        {
            var request = _requests.GetValue(GetIconKey(partData), null);
            return request != null && request.icon != null;
        }

        /// <summary>
        /// On a first call with create set, the render is started but this call still returns null,
        /// because request was read before CreateIcon; later calls return the texture once updated
        /// has fired for this key.
        /// </summary>
        public static Texture2D GetIcon(BikePartData partData, bool create = true)
        {
            var request = _requests.GetValue(GetIconKey(partData), null);
            if (request == null)
            {
                if (create)
                {
                    CreateIcon(partData);
                }
            }
            return request != null ? request.icon : null;
        }

        public static void CreateIcon(BikePartData partData)
        {
            var key = GetIconKey(partData);

            // return existing
            var existing = _requests.GetValue(key, null);
            // A pending request counts as existing, so a part whose render is still running is not
            // queued twice.
            if (existing != null)
            {
                return;
            }

            if (_instance == null)
            {
                Debug.LogWarningFormat("No instance of type {0}", typeof(BikePartRenderer).Name);
                return;
            }

            // start new request
            _instance.CreateRequest(key, partData);
        }

        private class RenderRequest
        {
            public int key;
            public BikePartInfo partInfo;
            public BikePartStyleInfo styleInfo;
            public Texture2D icon;
            public GameObject go;
        }

        private void CreateRequest(int key, BikePartData partData)
        {
            var request = new RenderRequest()
            {
                key = key,
                partInfo = partData.partInfo,
                styleInfo = partData.styleInfo,
            };
            // Stored before rendering starts, so repeat calls made during the render are ignored
            // by CreateIcon.
            _requests.AddOrSet(key, request);

            _renderer.MakeTexture(C_PreRender(request),
                t => OnFinishRender(request, t));
        }

        private void OnFinishRender(RenderRequest request, Texture2D icon)
        {
            request.icon = icon;
            icon.name = string.Format("{0}@RuntimeIcon", request.partInfo.name);

            var go = request.go;
            if (go != null)
            {
                // In the editor with debug mode on, the clone is only hidden so its placement can
                // be inspected; otherwise it is destroyed.
                if (_debugMode && Application.isEditor)
                {
                    go.ChangeActive(false);
                }
                else
                {
                    go.DestroySelf();
                }
            }

            // Raised with the key, not the part, so listeners compare it against GetIconKey for
            // the parts they show.
            updated.SafeInvoke(request.key);
        }

        // render prefab

        private IEnumerator C_PreRender(RenderRequest request)
        {
            var partInfo = request.partInfo;

            // load prefab
            var prefabRequest = partInfo.LoadRequest<GameObject>("Prefab");
            yield return prefabRequest.AsYieldInstruction();
            var prefab = prefabRequest.result;

            // clone prefab
            request.go = PlacePrefab(prefab, _pivot);

            // apply materials
            var materialIndex = _materialIndex;
            // Models get their style material one at a time, each job awaited before the next
            // starts.
            var models = request.go.GetComponentsInChildren<BikePartModel>();
            foreach (var model in models)
            {
                var materialLoadJob = new IntiBikePartMaterialJob(this, model, request.styleInfo, materialIndex);
                yield return materialLoadJob.AsYieldInstruction();
            }
        }

        private GameObject PlacePrefab(GameObject prefab, Transform pivot)
        {
            // create root

            var root = new GameObject(prefab.name + "_Root").transform;
            root.ResetPRS(pivot);

            // clone prefab and reset position and rotation
            var go = prefab.Clone();
            var t = go.transform;
            t.ResetPRS(root);

            // set layer
            go.SetChildrenLayer(pivot.gameObject.layer);

            // calculate bounds
            var bounds = CalculateBounds(go);

            // move to center
            var offset = t.position - bounds.center;
            // Centering is done before scaling, and the scale is set on the root, so the part
            // shrinks or grows about its visual centre rather than its pivot.
            t.localPosition += offset;

            // calculate scale
            var scaleFactor = Vector3.Scale(_scaleFactor, bounds.size * 0.5f);
            // Example: _scaleFactor (1,1,1) and bounds size (4,2,1) give half sizes (2,1,0.5),
            // factor 2 and root scale 0.5, so the largest half extent becomes one unit.
            var factor = Mathf.Max(scaleFactor.x, scaleFactor.y, scaleFactor.z);
            if (0 < factor)
            {
                var scale = 1f / factor;
                root.localScale = Vector3.one * scale;
            }

            return root.gameObject;
        }

        public static Bounds CalculateBounds(GameObject go)
        {
            var first = false;
            var bounds = new Bounds(go.transform.position, Vector3.zero);
            var renderers = go.GetComponentsInChildren<Renderer>();
            foreach (var r in renderers)
            {
                // The first renderer replaces the starting box instead of being encapsulated, so
                // the object's pivot is not forced into the bounds; with no renderers the result
                // is a zero-size box at the object's position.
                if (!first)
                {
                    // first item
                    bounds = r.bounds;
                    first = true;
                }
                else
                {
                    bounds.Encapsulate(r.bounds);
                }
            }
            return bounds;
        }
    }

    /// <summary>
    /// Builds upgrade data from server data and links it to the owned bike part with the same id;
    /// if none is found, bikePartData is null and current values are left as created.
    /// </summary>
    public class BikePartUpgradeDataCache : ServerItemCache<BikePartUpgradeData, BikePartUpgradeData>
    {
        protected override BikePartUpgradeData CreateInstance(IDictionary<string, object> data)
        {
            var upgradeData = base.CreateInstance(data);

            var bikeParts = AppModules.GetInstance<ProfileBike>().bikeParts;
            var bikePart = bikeParts.FirstOrDefault(i => i.id == upgradeData.id);
            upgradeData.bikePartData = bikePart;

            if (bikePart != null)
            {
                // update current stat values
                foreach (var statData in upgradeData.stats)
                {
                    // Current values are the part's summed totals for each stat and perk, taken
                    // through BikeUtils.GetStatValue.
                    statData.currentValue = BikeUtils.GetStatValue(bikePart.stats, statData.statData.statInfo);
                }
                // update current perk values
                foreach (var perkData in upgradeData.perks)
                {
                    perkData.currentValue = BikeUtils.GetStatValue(bikePart.perks, perkData.perkData.perkInfo);
                }
            }

            return upgradeData;
        }
    }
}
