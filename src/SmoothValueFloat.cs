/*
 * Smooths a float property named by propertyName on target: OnChange refreshes the getter and
 * setter delegates before each change, and GetValue and SetValue call them directly, so the
 * delegates are unset until the first change.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Vellatix {
    public class SmoothValueFloat : SmoothValue {
        private Func<float> _getProperty;
        private Action<float> _setProperty;

        public SmoothValueFloat () {}

        private void CheckGetSet () {
            CheckGetPropertyDelegate(ref _getProperty, propertyName, target);
            CheckSetPropertyDelegate(ref _setProperty, propertyName, target);
        }

        protected override void OnChange () {
            base.OnChange ();
            CheckGetSet ();
        }

        protected override float GetValue () {
            return _getProperty ();
        }

        protected override void SetValue (float v) {
            _setProperty (v);
        }
    }
}
