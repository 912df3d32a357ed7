/*
 * Builds and swaps the scene objects of one rider-and-bike unit from the BikeData and RiderData
 * given to Init. RecreateUnit spawns a fresh bike and an upright rider and links them. Crash
 * replaces the rider with a ragdoll placed at the bike's rider joint. With caching on, the rider
 * and ragdoll are deactivated and reused instead of destroyed, and PrepareCache can build them and
 * load their assets ahead of time. Enabled units are registered in a static list so FindUnit can
 * look them up by their player's id.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Object = UnityEngine.Object;
using MonoBehaviour = UnityEngine.MonoBehaviour;

namespace Vellatix.Dirt {
    public class RideUnit : MonoBehaviour {
        public event Action unitCleared = delegate () { };
        public event Action unitCrashed = delegate () { };

        /// <summary>
        /// When set, the rider and ragdoll are hidden and reused between rides; the bike is
        /// destroyed either way.
        /// </summary>
        [SerializeField] bool _cache;

        /// <summary>
        /// Links bike and rider at the end of RecreateUnit.
        /// </summary>
        [SerializeField] bool _autoConnect = true;

        /// <summary>
        /// Keys naming which prefab of the DB item each part is loaded from.
        /// </summary>
        [SerializeField] string _riderPrefabKey = "Rider";
        [SerializeField] string _riderRagdollPrefabKey = "Ragdoll";
        /// <summary>
        /// Combined with &amp;= on each renderer, so these can only switch shadows off, never on
        /// where the prefab has them off.
        /// </summary>
        [SerializeField] bool _riderReceiveShadows = true;

        [SerializeField] string _bikePrefabKey = "Bike";
        [SerializeField] bool _bikeReceiveShadows = true;

        List<Object> _cacheObjects = new List<Object>();

        BikeData _bikeData;
        RiderData _riderData;

        Bike _bike;
        Rider _rider;
        RiderRagdoll _riderRagdoll;
        IRidePlayer _ridePlayer;

        public BikeData bikeData {
            get { return _bikeData; }
        }

        public Bike bike {
            get { return _bike; }
        }

        public RiderData riderData {
            get { return _riderData; }
        }

        public Rider rider {
            get { return _rider; }
        }

        public RiderRagdoll riderRagdoll {
            get { return _riderRagdoll; }
        }

        public IRidePlayer ridePlayer {
            get { return _ridePlayer; }
            set { _ridePlayer = value; }
        }

        public string id {
            // Null while no player is attached.
            get { return _ridePlayer == null ? null : _ridePlayer.playerId; }
        }

        /* Static */

        public static RideUnit FindUnit(string id) {
            // Only enabled units are in the list; asking for a null id matches the first unit
            // without a player.
            return StaticItems<RideUnit>.items.FirstOrDefault(u => u.id == id);
        }

        /* Messages */

        void Awake() {
            Init();
        }

        protected virtual void OnEnable() {
            StaticItemsUtils.AddToItems(this);
        }

        protected virtual void OnDisable() {
            StaticItemsUtils.RemoveFromItems(this);
        }

        /* Protected */

        protected virtual void Init() {
        }

        /* Public */

        public void Init(BikeData bikeData, RiderData riderData) {
            _bikeData = bikeData;
            _riderData = riderData;

            // Destroys existing parts even in cache mode, so the next RecreateUnit builds them
            // from the new data.
            ClearCache();
        }

        protected T CreatePrefab<T>(DBItem info, string key) where T : Component {
            return CreatePrefab<T>(info, key, Vector3.zero, Quaternion.identity);
        }

        protected T CreatePrefab<T>(DBItem info, string key, Vector3 position, Quaternion rotation) where T : Component {
            T prefab = DBUtils.LoadComponent<T>(info, key);

            T clone = prefab.Clone(position, rotation);
            clone.transform.parent = transform;

            return clone;
        }

        protected void DestroyComponent<T>(ref T component) where T : Component {
            if (component != null) {
                // Destroys the whole GameObject, not just the component; the ref lets the caller's
                // field be nulled too.
                Object.Destroy(component.gameObject);
            }

            component = null;
        }

        void PrepareComponent<T>(ref T component, Func<T> create) where T : Component {
            if (component == null) {
                // Creates only when nothing is held, so a cached rider or ragdoll is reused.
                component = create();
            }
        }

        void ChangeComponentActive(Component component, bool active) {
            if (component != null) {
                component.gameObject.ChangeActive(active);
            }
        }

        void ClearComponent<T>(ref T component) where T : Component {
            if (_cache) {
                if (component != null) {
                    // Reparented under the unit before being deactivated, ready for reuse.
                    component.transform.parent = transform;
                }

                ChangeComponentActive(component, false);
            } else {
                DestroyComponent(ref component);
            }
        }

        RiderRagdoll CreateRagdoll() {
            RiderRagdoll ragdoll = CreatePrefab<RiderRagdoll>(_riderData.riderInfo, _riderRagdollPrefabKey);
            // The ragdoll is initialised before the Rider on the same object is given its data and
            // rebuilt.
            ragdoll.Initialize();

            Rider rider = ragdoll.GetComponent<Rider>();
            rider.Init(_riderData);
            rider.Reconstruct();

            ragdoll.GetComponentsInChildren<Renderer>(true).ForEach(r => r.receiveShadows &= _riderReceiveShadows);
            
            return ragdoll;
        }

        Rider CreateRider() {
            Rider rider = CreatePrefab<Rider>(_riderData.riderInfo, _riderPrefabKey);
            rider.Init(_riderData);
            rider.Reconstruct();

            rider.GetComponentsInChildren<Renderer>(true).ForEach(r => r.receiveShadows &= _riderReceiveShadows);

            return rider;
        }

        Bike CreateBike() {
            Bike bike = CreatePrefab<Bike>(_bikeData.info.sourceInfo, _bikePrefabKey);
            bike.Init(_bikeData);
            bike.Reconstruct();

            bike.GetComponentsInChildren<Renderer>(true).ForEach(r => r.receiveShadows &= _bikeReceiveShadows);

            return bike;
        }

        public void RecreateUnit() {
            ClearComponent(ref _riderRagdoll);
            ClearComponent(ref _rider);
            // The bike is always destroyed and rebuilt, while the rider and ragdoll follow the
            // cache setting.
            DestroyComponent(ref _bike);

            // Raised after the old parts are gone and before new ones exist.
            unitCleared();

            _bike = CreateBike();

            PrepareComponent(ref _rider, CreateRider);
            // Activation is needed because a cached rider was left inactive.
            ChangeComponentActive(_rider, true);

            if (_autoConnect) {
                Connect();
            }
        }

        public void Connect() {
            // Links both ways only when both parts exist.
            if (_bike != null && _rider != null) {
                _bike.rider = _rider;
                _rider.bike = _bike;
            }
        }

        public void Clear() {
            ClearCache();

            unitCleared();
        }

        public void Crash() {
            ClearComponent(ref _rider);

            // Stays at the origin with no rotation if the bike has no BikeDynamic.
            Vector3 position = Vector3.zero;
            Quaternion rotation = Quaternion.identity;

            BikeDynamic dynamic = _bike == null ? null : _bike.GetComponent<BikeDynamic>();

            if (dynamic != null) {
                // The ragdoll takes the pose of the body attached to the bike's rider joint;
                // without one it uses the bike's position and keeps the identity rotation.
                if (dynamic.riderJoint != null && dynamic.riderJoint.connectedBody != null) {
                    Rigidbody connectedBody = dynamic.riderJoint.connectedBody;
                    position = connectedBody.transform.position;
                    rotation = connectedBody.transform.rotation;
                } else {
                    position = _bike.transform.position;

                    Debug.LogWarning("Something wrong with bike dynamic");
                }

                // Called whenever a BikeDynamic was found, joint or not.
                dynamic.Kill();
            } else {
                Debug.LogWarning("Looks like bike already crashed");
            }

            // A cached ragdoll is reused and moved; otherwise a new one is built.
            PrepareComponent(ref _riderRagdoll, CreateRagdoll);
            _riderRagdoll.transform.position = position;
            _riderRagdoll.transform.rotation = rotation;

            ChangeComponentActive(_riderRagdoll, true);

            unitCrashed();
        }

        public void PrepareCache() {
            if (_cache) {
                PrepareComponent(ref _riderRagdoll, CreateRagdoll);
                ChangeComponentActive(_riderRagdoll, false);

                PrepareComponent(ref _rider, CreateRider);
                ChangeComponentActive(_rider, false);
            }

            // Keeps references to the assets LoadCache yields; the bike and rider data from Init
            // must already be set.
            _cacheObjects.SetItems(LoadCache());
        }

        public void ClearCache() {
            DestroyComponent(ref _bike);
            DestroyComponent(ref _rider);
            DestroyComponent(ref _riderRagdoll);
        }

        public IEnumerable<Object> LoadCache() {
            // Runs lazily: nothing loads until the sequence is enumerated.
            DBItem[] content = { _bikeData.info.sourceInfo };

            foreach (DBItem info in content) {
                yield return info;

                foreach (Object model in LoadBikeModels(info, _bikeData.materialLod)) {
                    yield return model;
                }
            }

            {
                var riderInfo = _riderData.riderInfo;
                yield return riderInfo;

                // Rider materials use the rider's bike part level of detail, not the bike's.
                foreach (Object model in LoadBikeModels(riderInfo, riderInfo.bikePartLod)) {
                    yield return model;
                }
            }
        }

        IEnumerable<Object> LoadBikeModels(DBItem item, int materialLod) {
            // Yields the prefab first, then one loaded material per part model with a non-empty
            // materials array, at the given level of detail.
            GameObject prefab = DBUtils.LoadPrefab(item);
            yield return prefab;

            foreach (BikePartModel model in prefab.GetComponentsInChildren<BikePartModel>()) {
                if (model.materials.Length > 0) {
                    yield return model.LoadMaterial(materialLod);
                }
            }
        }
    }
}
