/*
 * Profile module that owns a ProfileBikeEntry for every sorted bike, plus flat lookups from part,
 * slot, upgrade and style infos to their entries across all bikes. Reload refreshes every bike
 * from server data. On reset it also reads the selected bike and each bike's style from this
 * object's database item settings, and falls back to the default bike when the stored one is
 * disabled or not upgraded. Changes to the selected bike or a style are written to those settings
 * and announced through the static profileBikeChanged event. Saving waits until ServerProfile has
 * data.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Dirt
{
    public class ProfileBikes : MonoBehaviour, IProfileLoader
    {
        /// <summary>
        /// Static event, raised after the selected bike or a bike's style changes and the change
        /// has been saved.
        /// </summary>
        public static event Action profileBikeChanged;

        private DBItem _info;

        private BikeInfo _bike;

        public BikeInfo bike
        {
            get { return _bike; }
            set
            {
                // Assigning the current bike again does nothing: no save and no event.
                if (_bike != value)
                {
                    _bike = value;
                    Save();
                    profileBikeChanged.SafeInvoke();
                }
            }
        }

        public BikeInfo defaultBike
        {
            get { return BikeInfoUtils.defaultBike; }
        }

        private readonly Dictionary<BikeInfo, ProfileBikeEntry> _bikes =
            new Dictionary<BikeInfo, ProfileBikeEntry>();

        private readonly Dictionary<BikePartInfo, BikePartEntry> _parts =
            new Dictionary<BikePartInfo, BikePartEntry>();

        private readonly Dictionary<UpgradeSlotItem, BikePartSlotEntry> _slots =
            new Dictionary<UpgradeSlotItem, BikePartSlotEntry>();

        private readonly Dictionary<BikeUpgradeInfo, BikeUpgradeEntry> _upgrades =
            new Dictionary<BikeUpgradeInfo, BikeUpgradeEntry>();

        private readonly Dictionary<BikeStyleInfo, BikeStyleEntry> _styles =
            new Dictionary<BikeStyleInfo, BikeStyleEntry>();

        private void Awake()
        {
            _info = this.GetDBItem();

            // The dictionaries use Add, so any part, slot, upgrade or style info may appear only
            // once across all bikes, or Awake throws.
            foreach (var b in BikeInfoUtils.sortedBikes)
            {
                var bikeEntry = new ProfileBikeEntry(b);
                _bikes.Add(b, bikeEntry);

                foreach (var p in bikeEntry.parts)
                {
                    _parts.Add(p.info, p);

                    foreach (var s in p.slots)
                        _slots.Add(s.info, s);
                }

                foreach (var u in bikeEntry.upgrades)
                    _upgrades.Add(u.info, u);

                foreach (var s in bikeEntry.styles)
                    _styles.Add(s.info, s);
            }
        }

        public ProfileBikeEntry GetBikeEntry(BikeInfo info)
        {
            return _bikes.GetValue(info);
        }

        public BikePartEntry GetBikePartEntry(BikePartInfo item)
        {
            return _parts.GetValue(item);
        }

        public BikePartSlotEntry GetBikePartSlotEntry(UpgradeSlotItem item)
        {
            return _slots.GetValue(item);
        }

        public BikeStyleInfo GetBikeStyle(BikeInfo info)
        {
            return GetBikeEntry(info).currentStyleInfo;
        }

        public void SetBikeStyle(BikeInfo info, BikeStyleInfo style)
        {
            // The entry's setter rebuilds its BikeData; the change is then persisted and
            // announced.
            GetBikeEntry(info).currentStyleInfo = style;
            Save();
            profileBikeChanged.SafeInvoke();
        }

        public BikeData CreateBikeData()
        {
            return CreateBikeData(bike);
        }

        public BikeData CreateBikeData(BikeInfo info)
        {
            return GetBikeEntry(info).CreateBikeData();
        }

        public BikeUpgradeEntry GetUpgradeEntry(BikeUpgradeInfo item)
        {
            return _upgrades.GetValue(item);
        }

        public BikeStyleEntry GetStyleEntry(BikeStyleInfo item)
        {
            return _styles.GetValue(item);
        }

        public void Reload(bool reset, ServerProfileData data)
        {
            // Runs before the reset branch, so every entry's server state is refreshed before the
            // selection and styles are loaded.
            _bikes.Values.ForEach(e => e.Reload(data));

            if (reset)
            {
                // Settings are re-read only on reset. Otherwise the selection kept in memory is
                // simply saved again.
                _info.ReloadSettings();
                var settings = _info.settings;
                _bike = settings.GetDBItem("bikeInfo", defaultBike);

                var correctBike = _bike.enabled && _bike.IsUpgraded();
                if (!correctBike)
                {
                    Debug.LogWarning("Incorrect bike");
                    _bike = defaultBike;
                }

                _bikes.Values.ForEach(e => e.Load(settings));
            }

            // Saves on every reload, which writes back any bike or style that was corrected above.
            Save();
        }

        private void Save()
        {
            // Until the server profile has data, changes stay only in memory.
            if (!AppModules.GetInstance<ServerProfile>().hasData)
                return;

            var settings = _info.settings;
            settings.Set("bikeInfo", _bike);
            _bikes.Values.ForEach(e => e.Save(settings));

            _info.UpdateSettings(true);
        }

        public class BikeSlotAttributeData
        {
            public AttributeInfo attributeInfo;
            public float currentValue;
            public float slotValue;
        }

        /// <summary>
        /// Pairs each attribute of the part's type with the bike's current value and the slot's
        /// value. A target that is not a bike part logs a warning and returns an empty array.
        /// </summary>
        public BikeSlotAttributeData[] GetSlotAttributes(UpgradeSlotItem item)
        {
            var part = item.target as BikePartInfo;
            if (part == null)
            {
                Debug.LogWarning("Target is not a bike part: " + item.target);
                return ArrayUtils.EmptyArray<BikeSlotAttributeData>();
            }

            var slotEntry = GetBikePartSlotEntry(item);
            // BikeData is built fresh for the part's own bike, not for the selected bike.
            var bikeData = GetBikeEntry(part.bike).CreateBikeData();

            return part.type.attributes.SelectArray(a =>
            {
                var data = new BikeSlotAttributeData();
                data.attributeInfo = a;
                data.currentValue = bikeData.GetAttributeValue(a);
                data.slotValue = slotEntry.GetAttributeValue(a);
                return data;
            });
        }

        public int GetSlotBikePower(UpgradeSlotItem item)
        {
            return GetBikePartSlotEntry(item).bikePower;
        }

        string IProfileLoader.name
        {
            get { return name; }
        }
    }
}
