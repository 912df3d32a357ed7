/*
 * Turns the hangar rider by dragging and rotates it automatically once dragging has stopped for a
 * set delay. The customization and UI root are looked up on show, so input before the first show
 * has nothing to act on.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class GUIViewRiderCustomizationHangar : GUIView
    {
        public float autoRotationAfterDragDelay = 1f;

        public float speed;
        public float autoRotationSpeed;

        RiderCustomizationHangar _customization;
        UIRoot _uiRoot;

        float _lastDragTime;

        bool _dragging;

        public float rotation
        {
            get { return _customization.rotation; }
            set { _customization.rotation = value; }
        }

        protected override void OnShow()
        {
            _customization = FindObjectOfType<RiderCustomizationHangar>();
            _uiRoot = GetComponentInParent<UIRoot>();
        }

        /// <summary>
        /// The drag delta is scaled by the UI root's pixel size adjustment. The time is stamped
        /// even while the view is hidden.
        /// </summary>
        void OnDrag(Vector2 delta)
        {
            _lastDragTime = Time.time;
            if (showed)
            {
                rotation += delta.x * speed * this._uiRoot.pixelSizeAdjustment;
            }
        }

        void OnDragStart()
        {
            _dragging = true;
            _lastDragTime = Time.time;
        }

        void OnDragEnd()
        {
            _dragging = false;
            _lastDragTime = Time.time;
        }

        void Update()
        {
            if (showed)
            {
                // The speed is added once per frame without deltaTime, so the turn rate depends on
                // the frame rate.
                if (!_dragging && Time.time - _lastDragTime >= autoRotationAfterDragDelay)
                {
                    rotation += autoRotationSpeed;
                }
            }
        }
    }
}
