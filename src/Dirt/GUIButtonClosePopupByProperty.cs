/*
 * Closes a popup chosen through data. Awake initializes the bound DBItem property, so it must run
 * before Close. Close reads the current item, casts it to GUIPopupInfo and asks GUIPopups to hide
 * it.
 */
using UnityEngine;

namespace Vellatix.Dirt {
    public class GUIButtonClosePopupByProperty : MonoBehaviour
    {
        [SerializeField, PropertyDelegateSettings(null, typeof(DBItem))] private PropertyDelegate _popupProperty;

        private void Awake() {
            _popupProperty.Initialize<DBItem>();
        }

        public void Close() {
            GUIPopupInfo info = (GUIPopupInfo)PropertyDelegateUtils.Get<DBItem>(_popupProperty);
            GUIPopups.instance.Hide(info);
        }
    }
}
