/*
 * Shows a menu of popup entries and keeps at most the selected element's popup open. Changing the
 * selection hides the old popup before showing the new one, and hiding the view hides the current
 * popup. The selection can be saved to and restored from a Hash, or preset through OnParams with a
 * GUIPopupInfo. On show, an empty selection falls back to the default element.
 */
using UnityEngine;
using Vellatix.Json;

namespace Vellatix.Dirt {
    public class GUIViewPopupMenuElements : GUIView {

        [SerializeField]
        GUIPopupMenuElementInfo[] _elements;

        [SerializeField]
        private GUIPopupMenuElementInfo _defaultElement;

        public GUIPopupMenuElementInfo[] elements {
            get { return _elements; }
        }
        
        public GUIPopupMenuElementInfo selectedElement { get; private set; }

        public override void OnSaveData(Hash hash) {
            hash.Set("selectedElement", selectedElement);
        }

        public override void OnLoadData(Hash hash) {
            selectedElement = hash.GetDBItem<GUIPopupMenuElementInfo>("selectedElement");
        }

        public override void OnParams(object[] args) {
            GUIPopupInfo popupInfo = ((GUIPopupInfo)args[0]);
            // A popup that is not in the list leaves the selection null, so OnShow falls back to
            // the default element.
            selectedElement = _elements.FirstOrDefault(e => e.popupInfo == popupInfo);
            if (selectedElement == null) Debug.LogWarning("Unknown popup: " + popupInfo);
        }

        protected override void OnShow() {
            selectedElement = selectedElement ?? _defaultElement;
            GUIPopups.instance.Show(selectedElement.popupInfo);
        }

        protected override void OnHide() {
            HidePopup();
        }

        public void SelectElement(GUIPopupMenuElementInfo item) {
            // Selecting the current element again does nothing; passing null only closes the open
            // popup.
            if (item != selectedElement) {
                HidePopup();
                selectedElement = item;
                if (selectedElement != null) {
                    GUIPopups.instance.Show(selectedElement.popupInfo);
                }
                OnBehaviourUpdated();
            }
        }

        public void HidePopup() {
            if (selectedElement != null) {
                // The selection is cleared after hiding, so a second call does nothing.
                GUIPopups.instance.Hide(selectedElement.popupInfo, ShowOptions.ForceHideImmediate);
                selectedElement = null;
            }
        }
    }
}
