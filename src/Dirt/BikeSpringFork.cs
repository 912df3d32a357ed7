/*
 * Animates a fork or spring between two points on the parent bike. After each bike reconstruction
 * it finds the bottom and top transforms among the bike's part models by tag. If both pairs exist,
 * it parents the scale pair under the rotation pair, and it parents the other models with the same
 * tags onto those points. Every LateUpdate it turns the rotation pair to face each other around a
 * bike-relative up axis. It also faces the scale pair and stretches it along local Z, so the
 * pair's length follows the distance between its ends. The stretch baseline is measured once per
 * reconstruction. Awake must run before OnEnable, because the event subscription uses the cached
 * bike.
 */
using System.Linq;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class BikeSpringFork : MonoBehaviour
    {
        /// <summary>
        /// Up axis for LookAt, in bike-local space. It is rotated by the bike's world rotation each
        /// time it is used.
        /// </summary>
        public Vector3 normal = Vector3.right;

        public bool resetRotationsOnStart;

        public string bottomTag;
        public string topTag;
        public string bottomScaleTag;
        public string topScaleTag;

        private Bike _bike;
        private Transform _bikeTransform;

        private Transform _bottomRoot;
        private Transform _bottomScaleRoot;
        private Transform _topRoot;
        private Transform _topScaleRoot;

        /// <summary>
        /// Distance between the scale points at unit Z scale, taken at reconstruction. UpdateScale
        /// uses it as the divisor, so the two points must not coincide at that moment.
        /// </summary>
        private float _defaultScaleDistance;

        public bool hasRotation
        {
            get { return _bottomRoot != null && _topRoot != null; }
        }

        public bool hasScale
        {
            get { return _bottomScaleRoot != null && _topScaleRoot != null; }
        }

        private void Awake()
        {
            // Requires a Bike on this object or a parent. OnEnable and OnDisable use _bike without
            // a null check.
            _bike = GetComponentInParent<Bike>();
            _bikeTransform = _bike.transform;
        }

        private void OnEnable()
        {
            _bike.reconstructed += OnBikeReconstructed;
        }

        private void OnDisable()
        {
            _bike.reconstructed -= OnBikeReconstructed;
        }

        public void OnBikeReconstructed()
        {
            _bottomRoot = FindModelPoint(_bike, bottomTag);
            _topRoot = FindModelPoint(_bike, topTag);
            _bottomScaleRoot = FindModelPoint(_bike, bottomScaleTag);
            _topScaleRoot = FindModelPoint(_bike, topScaleTag);

            // Order matters: the rotation pair is faced first and the scale pair is parented to it
            // afterwards, so the scale points inherit that rotation.
            if (resetRotationsOnStart && hasRotation)
                UpdateRotation(_bottomRoot, _topRoot);

            if (hasRotation && hasScale)
            {
                _bottomScaleRoot.parent = _bottomRoot;
                _topScaleRoot.parent = _topRoot;
            }

            if (resetRotationsOnStart && hasScale)
                UpdateRotation(_bottomScaleRoot, _topScaleRoot);

            if (hasScale)
            {
                // Normalises the measured distance by the larger Z scale. For example, points 0.6
                // apart with a Z scale of 1.5 give a baseline of 0.4.
                var maxBottomZ = Mathf.Max(_bottomScaleRoot.SafeGet(t => t.localScale.z, 1),
                    _topScaleRoot.SafeGet(t => t.localScale.z, 1));
                _defaultScaleDistance = Vector3.Distance(_bottomScaleRoot.position, _topScaleRoot.position) /
                                        maxBottomZ;
            }

            if (hasRotation)
            {
                ConnectModels(_bike, bottomTag, _bottomRoot);
                ConnectModels(_bike, topTag, _topRoot);
            }

            if (hasScale)
            {
                ConnectModels(_bike, bottomScaleTag, _bottomScaleRoot);
                ConnectModels(_bike, topScaleTag, _topScaleRoot);
            }
        }

        /// <summary>
        /// Parents every model whose tag matches onto point, skipping the model that is point
        /// itself.
        /// </summary>
        private static void ConnectModels(Bike bike, string tag, Transform point)
        {
            foreach (var model in bike.models)
            {
                if (model.modelTransform != point)
                {
                    if (model.tag == tag)
                        model.modelTransform.parent = point;
                }
            }
        }

        /// <summary>
        /// Among the models with the tag, the held candidate is replaced only while it has a
        /// renderer. For matches A (renderer), B (none), C (renderer), the result is B. If every
        /// match has a renderer, the last match wins.
        /// </summary>
        private static Transform FindModelPoint(Bike bike, string tag)
        {
            BikePartModel result = null;
            foreach (var m in bike.models)
            {
                if (m.tag == tag)
                {
                    if (result == null || result.hasRenderer)
                        result = m;
                }
            }
            return result.SafeGet(m => m.modelTransform);
        }

        private void LateUpdate()
        {
            if(hasRotation)
                UpdateRotation(_bottomRoot, _topRoot);

            if (hasScale)
            {
                // The scale pair is faced before scaling, so its local Z lies along the segment
                // being stretched.
                UpdateRotation(_bottomScaleRoot, _topScaleRoot);
                UpdateScale(_bottomScaleRoot, _topScaleRoot, _defaultScaleDistance);
            }
        }

        private void UpdateRotation(Transform a, Transform b)
        {
            var n = _bikeTransform.rotation * normal;
            UpdateRotation(a, b, n);
        }

        private static void UpdateRotation(Transform a, Transform b, Vector3 normal)
        {
            // Each end looks at the other, so their local Z axes both lie on the connecting line,
            // pointing in opposite directions.
            a.LookAt(b, normal);
            b.LookAt(a, normal);
        }

        private static void UpdateScale(Transform a, Transform b, float defaultDistance)
        {
            var d = Vector3.Distance(a.position, b.position);
            // Only Z stretches. A distance of 0.8 with a baseline of 0.4 gives a Z scale of 2 on
            // both ends.
            var scale = new Vector3(1, 1, d / defaultDistance);

            a.localScale = scale;
            b.localScale = scale;
        }

        private void OnDrawGizmosSelected()
        {
            // Editor gizmos: a blue line for the rotation pair and a red line for the scale pair.
            if (hasRotation)
            {
                Gizmos.color = Color.blue;
                Gizmos.DrawLine(_bottomRoot.position, _topRoot.position);
            }

            if (hasScale)
            {
                Gizmos.color = Color.red;
                Gizmos.DrawLine(_bottomScaleRoot.position, _topScaleRoot.position);
            }
        }
    }
}
