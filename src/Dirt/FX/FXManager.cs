/*
 * Spawns particle effects that fly from a GUI element to the on-screen point of a game counter.
 * GUI positions are mapped into the effect camera's view, a clone of the counter's prefab is
 * placed there, and every manipulator of its particle system is moved onto a per-counter target
 * transform. Those targets are created lazily under this object and re-aligned with the counter's
 * UI point on each request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ParticlePlayground;

namespace Vellatix.Dirt.FX
{
    public class FXManager : MonoBehaviour
    {
        [Serializable]
        public class CounterEffectData
        {
            public GameObject prefab;
            public GameCounterInfo info;
        }

        public CounterEffectData[] countersEffects;

        Camera _guiCamera;
        Camera _fxCamera;


        Dictionary<GameCounterInfo, Transform> _counterPoints = new Dictionary<GameCounterInfo, Transform>();
        void Start()
        {
            _fxCamera = GetComponentInChildren<Camera>();
            // Both cameras are needed by ConvertPoint, so effects can only be created after Start.
            _guiCamera = AppModules.GetInstance<GUIGame>().GetComponentInChildren<Camera>();
        }

        public void CreateCurrencyEffect(GameCounterInfo counterInfo, Transform guiPoint)
        {
            var prefab = GetCounterEffect(counterInfo);

            if (prefab == null)
            {
                Debug.LogError("No prefab for " + counterInfo);
                return;
            }

            var pos = ConvertPoint(guiPoint.position);
            var point = GetCounterPoint(counterInfo);


            var effect = ObjectUtils.Clone(prefab).transform;
            effect.ResetPRS(transform);

            effect.position = pos;

            var particles = effect.GetComponent<PlaygroundParticlesC>();
            if (particles == null)
            {
                Debug.LogError("Prefab doesnt have PlaygroundParticlesC", effect);
                return;
            }

            particles.manipulators.ForEach(m=>m.transform.SetFromTransform(point));
        }

        Transform GetCounterPoint(GameCounterInfo counterInfo)
        {
            Transform point;

            // A cached target that has been destroyed compares equal to null in Unity, so it is
            // rebuilt too.
            if (!_counterPoints.TryGetValue(counterInfo, out point) || point == null)
            {
                point = new GameObject(counterInfo.name).transform;
                point.ResetPRS(transform);
                _counterPoints.AddOrSet(counterInfo, point);
            }

            // Without a UI point the target keeps its last position.
            var uiPoint = GUIViewGameResourcePoint.GetPoint(counterInfo);
            if (uiPoint != null)
            {
                point.position = ConvertPoint(uiPoint.point.position);
            }

            return point;
        }

        Vector3 ConvertPoint(Vector3 guiPoint)
        {
            var screenPos = _guiCamera.WorldToScreenPoint(guiPoint);
            // Projecting at the near clip plane gives a point on that plane; z is then flattened
            // to zero.
            screenPos.z = _fxCamera.nearClipPlane;

            var pos = _fxCamera.ScreenToWorldPoint(screenPos);
            pos.z = 0;

            return pos;
        }

        public GameObject GetCounterEffect(GameCounterInfo info)
        {
            var effectData = countersEffects.FirstOrDefault(d => d.info == info);
            return effectData != null ? effectData.prefab : null;
        }
    }
}
