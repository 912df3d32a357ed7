/*
 * Rotates the customization camera by dragging and spins it automatically once no drag has
 * happened for a set delay. Nothing moves while the camera is blocked.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class GUIViewCustomizationCamera : GUIView
    {
        public Vector2 speed = Vector2.one;
        public Vector2 autoSpeed = Vector2.zero;
        public float autoRotationDelay = 3f;

        CustomizationCamera _camera;
        float _touchTime;

        #region GUIView
        /// <summary>
        /// Starting one delay in the past makes auto-rotation eligible at once, since Time.time
        /// minus negative 3 exceeds 3 whenever Time.time is above zero.
        /// </summary>
        protected override void OnShow()
        {
            _touchTime = -autoRotationDelay;
            _camera = FindObjectOfType<CustomizationCamera>();
        }
        #endregion

        #region MonoBehaviour
        void Update()
        {
            if (showed && Time.time - _touchTime > autoRotationDelay && !_camera.blocked)
            {
                // autoSpeed is scaled by deltaTime, so it is in units per second. At the default
                // of zero, nothing turns.
                _camera.x += autoSpeed.x * Time.deltaTime;
                _camera.y += autoSpeed.y * Time.deltaTime;
            }
        }
        #endregion

        #region NGUI Messages
        void OnDrag(Vector2 delta)
        {
            if (_camera.blocked)
            {
                return;
            }

            _camera.x += delta.x * this.speed.x;
            _camera.y += delta.y * this.speed.y;
            // Stamping the time postpones auto-rotation until autoRotationDelay seconds after the
            // last drag.
            _touchTime = Time.time;
        }
        #endregion
    }
}
