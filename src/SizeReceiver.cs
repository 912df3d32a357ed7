using System;
using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

namespace Vellatix {
    public abstract class SizeReceiver : GUIView {
        private const float ChangeSize = 0.01f;

        public SizeSource sizeSource;

        [NonSerialized]
        private Vector2 _oldSize;

        [NonSerialized]
        private bool _isInit;

        [NonSerialized]
        private bool _started = false;

        public  float widthPercent;
        public  float heightPercent;
        public  float widthAdditive;
        public  float heightAdditive;

        private bool _updated;

        public bool widthUsing
        {
            get { return widthPercent != 0 || widthAdditive != 0; }
        }

        public bool heightUsing
        {
            get { return heightPercent != 0 || heightAdditive != 0; }
        }

        protected abstract float GetWidth();
        protected abstract void  SetWidth(float width);

        protected abstract float GetHeigth();
        protected abstract void  SetHeight(float height);

        private void Start () {
            if (!_updated && enabled) {
                UpdateSize ();
            }
        }

        protected override void OnShow () {
            if (!_updated) {
                UpdateSize ();
            }
        }

        protected override void OnHide () {
            _updated = false;
        }

        public void UpdateSize () {
            if (sizeSource == null) {
                sizeSource = transform.GetComponentInParent<SizeSource> ();
            }

            if (sizeSource == null) {
                Debug.LogWarning ("No size source");
                return;
            }

            if (!_isInit) {
                _isInit = Initialize ();
            }

            if (!_isInit) {
                return;
            }

            Vector2 size = sizeSource.GetSize ();
            size.x = size.x * widthPercent + widthAdditive;
            size.y = size.y * heightPercent + heightAdditive;

            if (_oldSize == size) {
                return;
            }

            _oldSize = size;

            if (widthUsing) {
                if (Mathf.Abs (GetWidth() - size.x) > ChangeSize) {
                    SetWidth(size.x);
                }
            }

            if (heightUsing) {
                if (Mathf.Abs (GetHeigth() - size.y) > ChangeSize) {
                    SetHeight(size.y);
                }
            }

            _updated = true;
        }

        protected virtual bool Initialize () {
            return true;
        }

        private void OnSourceSizeChanged (SizeSource source) {
            if (source == sizeSource) {
                UpdateSize ();
            }
        }

        private void OnEnable () {
            if (sizeSource == null) {
                sizeSource = transform.GetComponentInParent<SizeSource> ();
            }

            if (!_updated && sizeSource != null) {
                UpdateSize ();
            }

            SizeSource.sizeChanged += OnSourceSizeChanged;
        }

        private void OnDisable () {
            _updated = false;

            SizeSource.sizeChanged -= OnSourceSizeChanged;
        }
    }
}
