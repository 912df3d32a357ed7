/*
 * Invokes one message list on enable and another on disable. The _started flag holds OnEnable back
 * until Start has run. Because of that, the first enable's messages come from Start, after the
 * scene has finished its Awake calls.
 */
using UnityEngine;

namespace Vellatix {
    public class GUIEnableMessage : MonoBehaviour
    {
        [SerializeField] [MessageDelegateSettings]
        private MessageDelegate[] _enableMessages;
        [SerializeField] [MessageDelegateSettings]
        private MessageDelegate[] _disableMessages;

        private bool _started;

        private void Start() {
            _started = true;

            // Start fires only while enabled, so a component added disabled waits for its first
            // OnEnable.
            if(enabled) {
                _enableMessages.Invoke();
            }
        }

        private void OnEnable() {
            if(_started) {
                _enableMessages.Invoke();
            }
        }

        private void OnDisable() {
            _disableMessages.Invoke();
        }
    }
}
