/*
 * Close hides the popup given by popupInfo through the GUIPopups singleton.
 */
using UnityEngine;

namespace Vellatix.Dirt {
    public class GUIButtonClosePopup : MonoBehaviour {
        public GUIPopupInfo popupInfo;

        public void Close() {
            GUIPopups.instance.Hide(popupInfo);
        }
    }
}
