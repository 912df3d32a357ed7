/*
 * Drives the GUIEffect on the same GameObject from a bound bool. Init needs both that effect and a
 * delegate that initializes as bool. Each receiver update reads the value and plays the effect
 * with it, and Clear stops the effect and sets its progress back to zero.
 */
using UnityEngine;
using Vellatix.Binding;

namespace Vellatix.Dirt.Binding {
    public class GUIEffectBoolPropertyHandler : DataReceiver
    {
        [SerializeField, PropertyDelegateSettings(typeof(IDataSource), typeof(bool))]
        private PropertyDelegate _property;
        [SerializeField] private bool _inverse;

        private GUIEffect _effect;

        protected override bool Init() {
            _effect = GetComponent<GUIEffect>();
            return _effect != null && _property.Initialize<bool>();
        }

        protected override void OnUpdateReceiver() {
            bool value = PropertyDelegateUtils.Get<bool>(_property);
            // XOR with _inverse flips the bound value: true with _inverse set plays false, and
            // false with _inverse set plays true.
            _effect.Play(value ^ _inverse);
        }

        protected override System.Collections.Generic.IEnumerable<object> GetDataSources() {
            yield return _property.GetTarget();
        }

        public void Clear() {
            _effect.Stop();
            _effect.progress = 0;
        }
    }
}
