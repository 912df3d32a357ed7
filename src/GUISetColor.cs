/*
 * UpdateColor writes color into the bound Color property. It initializes the delegate on first
 * use, so no Awake setup is needed.
 */
using UnityEngine;

namespace Vellatix {
    public class GUISetColor : MonoBehaviour
    {
        [PropertyDelegateSettings(typeof(Color))]
        public PropertyDelegate property;
        public Color color = Color.white;

        public void UpdateColor() {
            if(!property.isInitialized) {
                property.Initialize<Color>();
            }

            PropertyDelegateUtils.Set<Color>(property, color);
        }
    }
}
