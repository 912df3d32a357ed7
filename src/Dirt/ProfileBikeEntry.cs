/*
 * Profile state for one bike. It builds entries for every database part type, their parts, and the
 * bike's upgrades and styles, and indexes part types and parts by their info. Reload reads the
 * purchase flag, level and styles bitmask from server data, reloads the child entries, then
 * rebuilds the cached BikeData. Load and Save keep the selected style in local settings. The
 * cached BikeData feeds bikePower, attributes and currentParts and is rebuilt whenever the style
 * changes. It is null until Load, Reload or the style setter has run.
 */
using System.Collections.Generic;
using Vellatix.Json;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class ProfileBikeEntry : DBItemEntry<BikeInfo>, IUpgradableEntry
    {
        public readonly BikePartTypeEntry[] partTypes;
        public readonly BikeUpgradeEntry[] upgrades;
        public readonly BikePartEntry[] parts;
        public readonly BikeStyleEntry[] styles;

        /// <summary>
        /// Maps info to entry. Add throws on a duplicate info.
        /// </summary>
        private readonly Dictionary<BikePartTypeInfo, BikePartTypeEntry> _partTypes =
            new Dictionary<BikePartTypeInfo, BikePartTypeEntry>();

        private readonly Dictionary<BikePartInfo, BikePartEntry> _parts =
            new Dictionary<BikePartInfo, BikePartEntry>();

        private readonly UpgradeSlotEntry[] _slots;

        private BikeStyleInfo _currentStyleInfo;
        private BikeData _currentBikeData;

        private bool _upgraded;

        private int _currentLevel;
        private int _defaultLevel;

        private int _stylesMask;

        public ProfileBikeEntry(BikeInfo info) : base(info)
        {
            _slots = UpgradableUtils.CreateSlots(info);

            // Every part type in the database gets its own entry for this bike; the list is not
            // filtered by bike.
            partTypes = DB.GetItems<BikePartTypeInfo>().SelectArray(i => new BikePartTypeEntry(i, this));
            foreach (var i in partTypes)
                _partTypes.Add(i.info, i);

            parts = partTypes.SelectMany(t => t.parts).ToArray();
            foreach (var i in parts)
                _parts.Add(i.info, i);

            upgrades = BikeInfoUtils.GetUpgrades(info).SelectArray(i => new BikeUpgradeEntry(i, this));
            // Minimum level: Reload never lets currentLevel drop below this value.
            _defaultLevel = UpgradableUtils.GetDefaultLevel(upgrades);

            styles = BikeInfoUtils.GetStyles(info).SelectArray(i => new BikeStyleEntry(i, this));
        }

        public int currentLevel
        {
            get { return _currentLevel; }
        }

        public int stylesMask
        {
            get { return _stylesMask; }
        }

        IUpgradable IUpgradableEntry.info
        {
            get { return info; }
        }

        public bool upgraded
        {
            get { return _upgraded; }
        }

        public UpgradeSlotEntry[] slots
        {
            get { return _slots; }
        }

        public BikeStyleInfo currentStyleInfo
        {
            get { return _currentStyleInfo; }
            set
            {
                _currentStyleInfo = value;
                // Rebuilds the data so bike power and attributes follow the new style. Nothing is
                // saved here; ProfileBikes.SetBikeStyle does that.
                _currentBikeData = CreateBikeData();
            }
        }

        public int bikePower
        {
            get { return _currentBikeData.bikePower; }
        }

        public AttributeValueData[] attributes
        {
            get { return _currentBikeData.attributes; }
        }

        public IEnumerable<BikePartEntry> currentParts
        {
            get { return _currentBikeData.partInfos.Select(p => GetPartEntry(p)); }
        }

        public BikePartEntry GetPartEntry(BikePartInfo part)
        {
            return _parts.GetValue(part);
        }

        public void Load(Hash localData)
        {
            var bikeStyle = localData.GetDBItem(GetItemKey("style"), BikeInfoUtils.GetDefaultStyle(info));
            // A stored style is rejected if it belongs to another bike or is not upgraded, and the
            // default style is used instead.
            var correctStyle = bikeStyle.bike == info && bikeStyle.IsUpgraded();
            if (!correctStyle)
                bikeStyle = BikeInfoUtils.GetDefaultStyle(info);

            _currentStyleInfo = bikeStyle;
            _currentBikeData = CreateBikeData();
        }

        public void Reload(ServerProfileData data)
        {
            _upgraded = data.GetBool(GetItemKey("isUpgraded"), false) || UpgradableUtils.IsFreeUpgrade(info);
            // For example, a server level of 0 with a default level of 2 gives 2.
            _currentLevel = Mathf.Max(data.GetInt32(GetItemKey("currentLevel"), 0), _defaultLevel);
            _stylesMask = data.GetInt32(GetItemKey("stylesMask"), 0);

            // Children reload after the fields above are set, because style entries read
            // stylesMask and upgrade entries read currentLevel.
            partTypes.ForEach(i => i.Reload(data));
            upgrades.ForEach(i => i.Reload(data));
            styles.ForEach(i => i.Reload(data));

            // Rebuilt last so the upgrade progress it collects reflects the part types that were
            // just reloaded.
            _currentBikeData = CreateBikeData();
        }

        public void Save(Hash localData)
        {
            localData.Set(GetItemKey("style"), currentStyleInfo);
        }

        public BikeData CreateBikeData()
        {
            var upgrade = BikeInfoUtils.GetProfileUprade(info);
            var parts = BikeInfoUtils.GetProfileParts(info);
            var upgradeProgresses = parts.Select(p => GetUpgradeProgress(p));

            var result = new BikeData(info, upgrade, currentStyleInfo, parts, upgradeProgresses);
            return result;
        }

        public bool IsStyleUpgraded(BikeStyleEntry styleEntry, int mask)
        {
            // Tests the bit for the style's index in the passed mask rather than in this entry's
            // own stylesMask.
            return MathUtils.IsFlag(mask, MathUtils.IndexToFlag(styleEntry.info.index));
        }

        public int GetUpgradeProgress(BikePartInfo partInfo)
        {
            // Progress is the slots mask of the next part of that type, or 0 when the type has no
            // next part.
            var partType = _partTypes.GetValue(partInfo.type);
            var nextPart = partType.nextPartEntry;
            return nextPart == null ? 0 : nextPart.slotsMask;
        }
    }
}
