/*
 * Copies a bound KeyboardInputKeyInfo into the GUIButtonKeyboardInputKeyInfo on the same object,
 * which RequireComponent keeps present. Init fetches that component and initializes the delegate.
 * Each receiver update then overwrites keyInfo, so the button reacts to whatever keys the data
 * source currently holds.
 */
using System.Collections.Generic;
using UnityEngine;
using Vellatix.Binding;

namespace Vellatix.Dirt {
    [RequireComponent(typeof(GUIButtonKeyboardInputKeyInfo))]
    public class GUIButtonInputKeySettings : Vellatix.Binding.DataReceiver {
        [PropertyDelegateSettings(typeof(IDataSource), typeof(KeyboardInputKeyInfo))]
        public PropertyDelegate keyCodeProperety;

        private GUIButtonKeyboardInputKeyInfo _input;

        protected override bool Init() {
            _input = GetComponent<GUIButtonKeyboardInputKeyInfo>();
            return _input != null && keyCodeProperety.Initialize<KeyboardInputKeyInfo>();
        }

        protected override void OnUpdateReceiver() {
            _input.keyInfo = PropertyDelegateUtils.Get<KeyboardInputKeyInfo>(keyCodeProperety);
        }

        /// <summary>
        /// The delegate's target is the only data source this receiver reports.
        /// </summary>
        protected override IEnumerable<object> GetDataSources() {
            yield return keyCodeProperety.GetTarget();
        }
    }
}
