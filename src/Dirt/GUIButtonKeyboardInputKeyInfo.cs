/*
 * Decides whether the button's key input fired this frame.
 */
using UnityEngine;
using Vellatix.NGUI;

namespace Vellatix.Dirt {
    public class GUIButtonKeyboardInputKeyInfo : GUIButtonInputKeyBase {
        public KeyboardInputKeyInfo keyInfo;

        /// <summary>
        /// With no keyInfo, input never fires. With anyKey set, any key pressed this frame counts;
        /// otherwise the first listed key that went down counts.
        /// </summary>
        protected override bool CheckInput() {
            if(keyInfo == null) {
                return false;
            }

            if(keyInfo.anyKey) {
                return Input.anyKeyDown;
            }

            // An empty keys array falls through to false.
            for(int i = 0; i < keyInfo.keys.Length; i++) {
                var keyCode = keyInfo.keys[i];
                if(Input.GetKeyDown(keyCode)) {
                    return true;
                }
            }

            return false;
        }
    }
}
