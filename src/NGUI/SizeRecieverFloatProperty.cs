/*
 * A SizeReceiver that writes the computed width and height into two float properties reached
 * through PropertyDelegate fields, each limited to float by its settings attribute. Initialize
 * succeeds only when every axis in use has a working delegate. SizeReceiver.UpdateSize stores the
 * result and keeps calling Initialize on later updates until it returns true.
 */
using UnityEngine;

namespace Vellatix.NGUI {
    [AddComponentMenu ("Size receiver/Single property")]
    public class SizeRecieverFloatProperty : SizeReceiver {
        [PropertyDelegateSettingsAttribute (typeof (float))]
        [SerializeField]
        private PropertyDelegate _widthProperyDelegate;

        [PropertyDelegateSettingsAttribute (typeof (float))]
        [SerializeField]
        private PropertyDelegate _heightProperyDelegate;

        protected override float GetWidth()
        {
            return PropertyDelegateUtils.Get<float>(_widthProperyDelegate);
        }

        protected override void SetWidth(float width)
        {
            PropertyDelegateUtils.Set<float>(_widthProperyDelegate, width);
        }

        protected override float GetHeigth()
        {
            return PropertyDelegateUtils.Get<float>(_heightProperyDelegate);
        }

        protected override void SetHeight(float height)
        {
            PropertyDelegateUtils.Set<float>(_heightProperyDelegate, height);
        }

        protected override bool Initialize () {
            return CheckDelegate (widthUsing, _widthProperyDelegate) && CheckDelegate (heightUsing, _heightProperyDelegate);
        }

        /// <summary>
        /// An axis whose percent and additive are both zero passes at once, so its delegate may
        /// stay null; otherwise the delegate must initialize for float, with Application.isPlaying
        /// passed in, and must be both readable and writable.
        /// </summary>
        private static bool CheckDelegate(bool use, PropertyDelegate properyDelegate) {
            if (!use) {
                return true;
            }

            if (properyDelegate == null) {
                return false;
            }

            if (properyDelegate == null) {
                return false;
            }

            bool init        = properyDelegate.Initialize<float> (Application.isPlaying);
            return init && properyDelegate.canRead && properyDelegate.canWrite;
        }
    }
}
