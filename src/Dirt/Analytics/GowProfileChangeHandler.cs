/*
 * Watches the server profile and forwards the chosen profileKeys to the Gow analytics platform
 * whenever at least one of their values differs from what was last sent. Start looks up the
 * platform and removes this component if none is registered; OnEnable and OnDisable attach and
 * detach the profile-changed handler.
 */
namespace Vellatix.Dirt.Analytics
{
    using Vellatix.Json;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class GowProfileChangeHandler : MonoBehaviour
    {
        public AnalyticsPlatformInfo platformInfo;
        public string[] profileKeys;
        /// <summary>
        /// Last value sent for each key; it is kept across changes, so only real differences
        /// trigger UpdateProfile.
        /// </summary>
        private Dictionary<string, object> _profile = new Dictionary<string, object>();
        private GowAnalyticsPlatform _platform;

        private void OnDisable()
        {
            ServerProfile.profileChanged -= this.OnProfileChanged;
        }

        private void OnEnable()
        {
            ServerProfile.profileChanged += this.OnProfileChanged;
        }

        private void OnProfileChanged()
        {
            bool changed = false;
            IDictionary<string, object> data = AppModules.GetInstance<ServerProfile>().profileData.data;
            foreach (string key in this.profileKeys)
            {
                // A key missing from the profile reads as null, so a key removed after being sent
                // counts as a change and is stored as null.
                object value = ArrayUtils.GetValue<string, object>(data, key, null);
                object sentValue = ArrayUtils.GetValue<string, object>(this._profile, key, null);
                if (!object.Equals(value, sentValue))
                {
                    ArrayUtils.AddOrSet<string, object>(this._profile, key, value);
                    changed = true;
                }
            }
            // The whole cached dictionary is sent, not only the keys that changed.
            if (changed)
            {
                this.UpdateProfile();
            }
        }

        private void Start()
        {
            this._platform = (GowAnalyticsPlatform) AppModules.GetInstance<AnalyticsManager>().GetPlatform(this.platformInfo);
            if (this._platform == null)
            {
                Debug.Log("No Gow analytics platform");
                UnityEngine.Object.Destroy(this);
            }
        }

        public void UpdateProfile()
        {
            this._platform.UpdateProfile(this._profile);
        }
    }
}
