/*
 * Spawns every ride perk prefab listed in the database under each ride unit. Each perk gets a link
 * back to the spawner, which is how it reaches the unit's bike data. Perk bonuses scale values up
 * as base × (1 + bonus), or, for cooldowns, down as base / (1 + bonus).
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class RidePlayerPerk : MonoBehaviour
    {
        [System.NonSerialized]
        public RidePlayerPerks parent;

        public float GetPerkValueFromBikeData(float baseValue, PerkInfo perkInfo)
        {
            return GetPerkValue(baseValue, BikeUtils.GetPerkValue(perkInfo, parent.rideUnit.bikeData));
        }

        public float GetPerkCooldownValueFromBikeData(float baseValue, PerkInfo perkInfo)
        {
            return GetPerkCooldownValue(baseValue, BikeUtils.GetPerkValue(perkInfo, parent.rideUnit.bikeData));
        }

        public static float GetPerkValue(float baseValue, float bonusValue)
        {
            // e.g. base 100 with bonus 0.2 gives 120.
            return baseValue * (1f + bonusValue);
        }

        public static float GetPerkCooldownValue(float baseValue, float bonusValue)
        {
            // e.g. base 10 s with bonus 0.25 gives 8 s.
            return baseValue / (1f + bonusValue);
        }
    }

    [DBPrefab(typeof(RidePlayerPerk))]
    public class RidePlayerPerkInfo : DBItem
    {
    }

    public class RidePlayerPerks : MonoBehaviour
    {
        private List<RidePlayerPerk> _perks = new List<RidePlayerPerk>();

        public RideUnit rideUnit { get; private set; }

        void Awake()
        {
            rideUnit = GetComponent<RideUnit>();
            foreach(var perkInfo in DB.GetItems<RidePlayerPerkInfo>())
            {
                var perk = DBUtils.InstantiatePrefab<RidePlayerPerk>(perkInfo, transform);
                // Perks reach rideUnit and bike data through parent, so it is set right after
                // spawning, before their Start coroutines run.
                perk.parent = this;
                _perks.Add(perk);
            }
        }

        public T GetPerk<T>() where T : RidePlayerPerk
        {
            // Returns the first spawned perk of type T, or null if there is none.
            return _perks.SelectOfType<T>().FirstOrDefault();
        }
    }
}
