/*
 * Smooths a number stored in a string property: GetValue parses the property's text to a float,
 * and SetValue writes each animated value back with ToString.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Vellatix {
    public class SmoothValueString : SmoothValue {
        private Func<string> _getProperty;
        private Action<string> _setProperty;

        public SmoothValueString () {}

        private void CheckGetSet () {
            CheckGetPropertyDelegate(ref _getProperty, propertyName, target);
            CheckSetPropertyDelegate(ref _setProperty, propertyName, target);
        }

        protected override void OnChange () {
            base.OnChange ();
            CheckGetSet ();
        }

        protected override float GetValue () {
            // Convert.ToSingle uses the current culture, returns 0 for a null string and throws
            // FormatException for non-numeric text.
            return Convert.ToSingle (_getProperty ());
        }

        protected override void SetValue (float v) {
            _setProperty (v.ToString ());
        }
    }
}
