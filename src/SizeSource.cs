/*
 * Base for components that report a 2D size. GetSize runs Initialize once before each OnGetSize
 * call. Each frame, Update raises the static sizeChanged event when the size differs from the last
 * one, and SizeReceiver reacts when the event's source is its own.
 */
using System;
using UnityEngine;

namespace Vellatix {
    public abstract class SizeSource : MonoBehaviour {
        public static event Action<SizeSource> sizeChanged;

        private bool _isInit = false;

        private Vector2 _oldSize;

        public Vector2 GetSize () {
            if (!_isInit) {
                Initialize ();
                _isInit = true;
            }

            return OnGetSize ();
        }

        public abstract Vector2 OnGetSize();

        protected virtual void Initialize () {}

        private void Update () {
            Vector2 size = GetSize ();
            // _oldSize starts at (0, 0), so the first Update raises sizeChanged unless the size is
            // zero.
            if (_oldSize != size) {
                _oldSize = size;
                sizeChanged.SafeInvoke (this);
            }
        }
    }
}
