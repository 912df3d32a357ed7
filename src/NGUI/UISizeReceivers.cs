/*
 * Three SizeReceiver implementations: one sets the size of a UIPanel's clip region, one sets a
 * UIWidget's width and height, and one sets the x and y of a Vector3 property reached through a
 * PropertyDelegate. Each Initialize reports whether its target is usable, and the panel and widget
 * versions look their target up on the same GameObject when none is assigned.
 * SizeReceiver.UpdateSize retries Initialize until it succeeds. The panel and widget setters round
 * sizes up to whole numbers.
 */
using Vellatix;
using UnityEngine;

namespace Vellatix.NGUI {
    [ExecuteInEditMode]
    [AddComponentMenu ("Size receiver/UIPanel")]
    public class SizeReceiverUIPanel : SizeReceiver {
        [SerializeField]
        protected UIPanel uiPanel;

        protected override float GetWidth () {
            // The z and w of baseClipRegion serve as the width and height; both the getter and the
            // setter round up, so a computed 100.2 is stored as 101 and read back as 101.
            return Mathf.CeilToInt (uiPanel.baseClipRegion.z);
        }

        protected override void SetWidth (float width) {
            // baseClipRegion is a Vector4 struct, so a copy is changed and then assigned back;
            // changing z on the returned copy alone would leave the panel unchanged.
            Vector4 baseClipRegion = uiPanel.baseClipRegion;
            baseClipRegion.z           = Mathf.CeilToInt (width);
            uiPanel.baseClipRegion = baseClipRegion;
        }

        protected override float GetHeigth () {
            return Mathf.CeilToInt (uiPanel.baseClipRegion.w);
        }

        protected override void SetHeight (float height) {
            Vector4 baseClipRegion = uiPanel.baseClipRegion;
            baseClipRegion.w           = Mathf.CeilToInt (height);
            uiPanel.baseClipRegion = baseClipRegion;
        }

        protected override bool Initialize () {
            if (uiPanel == null) {
                uiPanel = GetComponent<UIPanel> ();
            }

            return (uiPanel != null);
        }
    }

    [ExecuteInEditMode]
    [AddComponentMenu ("Size receiver/UIWidget")]
    public class SizeReceiverUIWidget : SizeReceiver {
        [SerializeField]
        protected UIWidget receiverUIWidget;

        protected override float GetWidth () {
            return receiverUIWidget.width;
        }

        protected override void SetWidth (float width) {
            // The value is rounded up before it is assigned, so a computed 99.1 is written as 100.
            receiverUIWidget.width = Mathf.CeilToInt (width);
        }

        protected override float GetHeigth () {
            return receiverUIWidget.height;
        }

        protected override void SetHeight (float height) {
            receiverUIWidget.height = Mathf.CeilToInt (height);
        }

        protected override bool Initialize () {
            if (receiverUIWidget == null) {
                receiverUIWidget = GetComponent<UIWidget> ();
            }

            return (receiverUIWidget != null);
        }
    }

    [AddComponentMenu ("Size receiver/Vector3 property")]
    [ExecuteInEditMode]
    public class SizeReceiverVector3Property : SizeReceiver {
        [SerializeField]
        [PropertyDelegateSettingsAttribute (typeof (Vector3))]
        private PropertyDelegate _propertyDelegate;

        protected override float GetWidth () {
            return PropertyDelegateUtils.Get<Vector3> (_propertyDelegate).x;
        }

        protected override void SetWidth (float width) {
            // The current vector is read and passed with the new width to MathUtils.X, and the
            // returned vector is written back whole.
            Vector3 value = PropertyDelegateUtils.Get<Vector3> (_propertyDelegate);
            PropertyDelegateUtils.Set<Vector3> (_propertyDelegate, MathUtils.X (value, width));
        }

        protected override float GetHeigth () {
            return PropertyDelegateUtils.Get<Vector3> (_propertyDelegate).y;
        }

        protected override void SetHeight (float height) {
            Vector3 value = PropertyDelegateUtils.Get<Vector3> (_propertyDelegate);
            PropertyDelegateUtils.Set<Vector3> (_propertyDelegate, MathUtils.Y (value, height));
        }

        /// <summary>
        /// Unlike the float receiver, the delegate is required even when an axis is unused, because
        /// both axes share it.
        /// </summary>
        protected override bool Initialize () {
            if (_propertyDelegate == null) {
                return false;
            }

            bool init = _propertyDelegate.Initialize<Vector3> (Application.isPlaying);
            return init && _propertyDelegate.canRead && _propertyDelegate.canWrite;
        }
    }
}
