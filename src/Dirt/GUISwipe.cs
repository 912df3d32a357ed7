/*
 * Detects a single swipe per drag gesture. Drag deltas are scaled per axis by speed and summed.
 * onSwipe fires once when the sum's length reaches power, and the rest of the drag is ignored
 * until the next drag start resets the sum. Unless ignoreLayers is set, only drags that UICamera
 * reports on this object count.
 */
#pragma warning disable 0649

using UnityEngine;

namespace Vellatix.Dirt
{
    public class GUISwipe : MonoBehaviour
    {
        /// <summary>
        /// Vector3.one converts implicitly to (1, 1), so by default both axes count fully.
        /// </summary>
        public Vector2        speed = Vector3.one;
        public bool           ignoreLayers;
        public float          power = 1;
        public MessageDelegate[] onSwipe;

        private Vector2 _currentSpeed;
        private bool    _swipe;

        private void OnEnable()
        {
            UICamera.onDragStart += OnDragStart;
            UICamera.onDrag      += OnDrag;
        }

        private void OnDisable()
        {
            UICamera.onDragStart -= OnDragStart;
            UICamera.onDrag      -= OnDrag;
        }

        private void OnDragStart(GameObject go)
        {
            if (!ignoreLayers && go != gameObject)
            {
                return;
            }
            _swipe        = false;
            _currentSpeed = Vector2.zero;
        }

        private void OnDrag(GameObject go, Vector2 delta)
        {
            if (!ignoreLayers && go != gameObject)
            {
                return;
            }
            if (_swipe)
            {
                return;
            }
            // Deltas are summed as vectors, so movements in opposite directions cancel. With speed
            // (1, 1) and power 1, a single delta of (0.6, 0.8) has length 1 and triggers the
            // swipe.
            _currentSpeed += Vector2.Scale(speed, delta);
            if (_currentSpeed.magnitude >= power)
            {
                _swipe = true;
                MessageDelegateUtils.Invoke(onSwipe);
            }
        }
    }
}
