/*
 * Holds the player's rider-suit profile: which suit is selected, one ProfileSuitEntry per suit,
 * and flat lookups from each upgrade and style to its entry. Awake builds the entries from the
 * suit list. Reload first refreshes every entry from server profile data. When reset is set, it
 * also re-reads the local settings hash to restore the selected suit and each suit's style.
 * Changing the suit or a style goes through Save, which writes the settings back, and then raises
 * the static riderChanged event.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Hash = Vellatix.Json.Hash;

using JsonValuesUtils = Vellatix.Json.JsonValuesUtils;

using MonoBehaviour = UnityEngine.MonoBehaviour;

namespace Vellatix.Dirt {
    public class ProfileRiders : MonoBehaviour, IProfileLoader {
        /// <summary>
        /// Static, so listeners hear changes from any instance; the empty delegate lets it be
        /// raised with no subscribers.
        /// </summary>
        public static event Action riderChanged = delegate () { };

        DBItem _info;
        RiderSuitInfo _riderSuit;
        Dictionary<RiderSuitInfo, ProfileSuitEntry> _suits = new Dictionary<RiderSuitInfo, ProfileSuitEntry>();
        Dictionary<RiderSuitUpgradeInfo, SuitUpgradeEntry> _upgrades = new Dictionary<RiderSuitUpgradeInfo, SuitUpgradeEntry>();
        Dictionary<RiderSuitStyleInfo, SuitStyleEntry> _styles = new Dictionary<RiderSuitStyleInfo, SuitStyleEntry>();

        /* Public */

        public RiderSuitInfo riderSuit {
            get { return _riderSuit; }
            set {
                // Assigning the current suit again neither saves nor raises riderChanged.
                if (_riderSuit != value) {
                    _riderSuit = value;

                    Save();

                    riderChanged();
                }
            }
        }

        public RiderInfo defaultRider {
            // The first RiderInfo in the database counts as the default rider; its default suit is
            // the fallback in Reload.
            get { return DB.GetItems<RiderInfo>().First(); }
        }

        /* Messages */

        void Awake() {
            _info = DBUtils.GetDBItem(this);

            foreach (RiderSuitInfo info in RiderInfoUtils.suits) {
                ProfileSuitEntry entry = new ProfileSuitEntry(info);

                _suits.Add(info, entry);

                // Dictionary.Add throws on a duplicate key, so each upgrade and style may belong
                // to only one suit.
                foreach (SuitUpgradeEntry upgradeEntry in entry.upgrades) {
                    _upgrades.Add(upgradeEntry.info, upgradeEntry);
                }

                foreach (SuitStyleEntry styleEntry in entry.styles) {
                    _styles.Add(styleEntry.info, styleEntry);
                }
            }
        }

        public ProfileSuitEntry GetSuitEntry(RiderSuitInfo info) {
            // Passes null as the fallback for a suit with no entry.
            return _suits.GetValue(info, null);
        }

        public RiderSuitStyleInfo GetSuitStyle(RiderSuitInfo info) {
            return GetSuitEntry(info).currentStyleInfo;
        }

        public void SetSuitStyle(RiderSuitInfo info, RiderSuitStyleInfo style) {
            GetSuitEntry(info).currentStyleInfo = style;

            Save();

            riderChanged();
        }

        public RiderData CreateRiderData() {
            return CreateRiderData(_riderSuit);
        }

        public RiderData CreateRiderData(RiderSuitInfo info) {
            return GetSuitEntry(info).CreateRiderData();
        }

        public SuitUpgradeEntry GetUpgradeEntry(RiderSuitUpgradeInfo item) {
            return _upgrades.GetValue(item, null);
        }

        public SuitStyleEntry GetStyleEntry(RiderSuitStyleInfo item) {
            return _styles.GetValue(item, null);
        }

        /* Load */

        public void Reload(bool reset, ServerProfileData data) {
            _suits.Values.ForEach(entry => entry.Reload(data));

            if (reset) {
                DBSettingsUtils.ReloadSettings(_info);

                Hash settings = _info.settings;

                // Falls back to the default rider's default suit when the setting is absent; a
                // stored suit is kept only if it is enabled and upgraded.
                _riderSuit = JsonValuesUtils.GetDBItem(settings, "riderSuitInfo", RiderInfoUtils.GetDefaultSuit(defaultRider));

                bool correctSuit = _riderSuit.enabled && _riderSuit.IsUpgraded();

                if (!correctSuit) {
                    Debug.LogWarning("Incorrect rider suit");

                    _riderSuit = RiderInfoUtils.GetDefaultSuit(defaultRider);
                }

                _suits.Values.ForEach(entry => entry.Load(settings));
            }

            // Runs even without reset, writing the current choices back; Save returns early until
            // the server profile has data.
            Save();
        }

        void Save() {
            if (!AppModules.GetInstance<ServerProfile>().hasData) {
                return;
            }

            // Null before the first reset Reload, in which case nothing is written.
            if (_riderSuit != null) {
                Hash settings = _info.settings;

                JsonValuesUtils.Set(settings, "riderSuitInfo", _riderSuit);

                _suits.Values.ForEach(entry => entry.Save(settings));

                DBSettingsUtils.UpdateSettings(_info, true);
            }
        }

        /* IProfileLoader */

        string IProfileLoader.name {
            get { return name; }
        }
    }
}
