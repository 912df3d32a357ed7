/*
 * Keeps per-suit profile state. Upgrade status, level and the owned-styles mask come from server
 * data in Reload, while the chosen style is read from and written to the local settings hash by
 * Load and Save. The constructor builds the upgrade slots and one entry per upgrade and style,
 * giving each this entry as owner. A cached RiderData for the current style backs the attributes
 * property and is rebuilt whenever the style or the server data changes.
 */
using UnityEngine;

using Hash = Vellatix.Json.Hash;

using JsonValuesUtils = Vellatix.Json.JsonValuesUtils;

namespace Vellatix.Dirt {
    public class ProfileSuitEntry : DBItemEntry<RiderSuitInfo>, IUpgradableEntry {
        public readonly SuitUpgradeEntry[] upgrades;
        public readonly SuitStyleEntry[] styles;

        readonly UpgradeSlotEntry[] _slots;

        RiderSuitStyleInfo _currentStyleInfo;
        RiderData _currentRiderData;

        bool _upgraded;
        int _currentLevel;

        int _defaultLevel;

        int _stylesMask;

        /* Init */

        public ProfileSuitEntry(RiderSuitInfo info) : base(info) {
            _slots = UpgradableUtils.CreateSlots(info);

            upgrades = RiderInfoUtils.GetUpgrades(info).SelectArray(i => new SuitUpgradeEntry(i, this));
            styles = RiderInfoUtils.GetStyles(info).SelectArray(i => new SuitStyleEntry(i, this));

            // Minimum level, used as the floor for the server value in Reload.
            _defaultLevel = upgrades.GetDefaultLevel();
        }

        /* Properties */

        public int currentLevel {
            get { return _currentLevel; }
        }

        public int stylesMask {
            get { return _stylesMask; }
        }

        /* IUpgradableEntry */

        IUpgradable IUpgradableEntry.info {
            get { return info; }
        }

        public bool upgraded {
            get { return _upgraded; }
        }

        public UpgradeSlotEntry[] slots {
            get { return _slots; }
        }

        public RiderSuitStyleInfo currentStyleInfo {
            get { return _currentStyleInfo; }
            set {
                _currentStyleInfo = value;
                // Rebuilding here keeps attributes in step with the style.
                _currentRiderData = CreateRiderData();
            }
        }

        public AttributeValueData[] attributes {
            get { return _currentRiderData.attributes; }
        }

        /* Load */

        public void Load(Hash localData) {
            RiderSuitStyleInfo defaultInfo = RiderInfoUtils.GetDefaultStyle(info);
            RiderSuitStyleInfo styleInfo = JsonValuesUtils.GetDBItem(localData, GetItemKey("style"), defaultInfo);

            // A stored style is rejected if it belongs to another suit or is not upgraded, falling
            // back to the suit's default style.
            bool correctStyle = styleInfo.suit == info && styleInfo.IsUpgraded();

            if (!correctStyle) {
                Debug.LogWarning("Incorrect style");

                styleInfo = defaultInfo;
            }

            _currentStyleInfo = styleInfo;
            _currentRiderData = CreateRiderData();
        }

        public void Reload(ServerProfileData data) {
            // Free-upgrade suits count as upgraded whatever the server says.
            _upgraded = data.GetBool(GetItemKey("isUpgraded"), false) || info.IsFreeUpgrade();
            // Never below the default level: a server value of 0 with a default of 2 gives 2.
            _currentLevel = Mathf.Max(data.GetInt32(GetItemKey("currentLevel"), 0), _defaultLevel);
            _stylesMask = data.GetInt32(GetItemKey("stylesMask"), 0);

            upgrades.ForEach(i => i.Reload(data));
            styles.ForEach(i => i.Reload(data));

            // Uses whatever style is current; Load sets the style and rebuilds again.
            _currentRiderData = CreateRiderData();
        }

        public void Save(Hash localData) {
            // Only the style is stored locally; the other state comes from the server.
            JsonValuesUtils.Set(localData, GetItemKey("style"), currentStyleInfo);
        }

        /* Public */

        public RiderData CreateRiderData() {
            RiderSuitUpgradeInfo upgrade = info.GetProfileUprade();

            return new RiderData(info, upgrade, currentStyleInfo);
        }

        public bool IsStyleUpgraded(SuitStyleEntry styleEntry, int mask) {
            // Tests the style's index, as a flag, in the mask passed in rather than in stylesMask.
            return mask.IsFlag(styleEntry.info.index.IndexToFlag());
        }
    }
}
